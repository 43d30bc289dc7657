/*
 * Finds a named accessibility object inside a messenger window through MSAA calls in Oleacc.dll.
 * test finds a child window of class "WLXDUI", gets its client-area IAccessible, moves up to the
 * parent and hands it to EnumeAccessibleChildObjects. That method gives each child which is itself
 * an IAccessible to EnumeAccessibleObjectsCallback. The callback recurses into any child that has
 * children, so the tree is walked depth-first. FindAccessibleObjectsByName instead checks a single
 * level for an exact name match. Each walk fills an array sized from accChildCount through
 * AccessibleChildren.
 */
using System;
using System.Linq;
using System.Reflection;   //Missing
using System.Windows;
using ALRITRA.Common.Win;
using System.Runtime.InteropServices;   //DllImport
using Accessibility;   //IAccessible
namespace LiveMsgrClientHelper
{
    public class Msaa
    {
            /// <summary>
            /// 选择自己
            /// </summary>
            public const int CHILDID_SELF = 0;
            public const int CHILDID_1 = 1;
            /// <summary>
            /// 客户区 -4
            /// </summary>
            public const int OBJID_CLIENT = -4;

            /// <summary>
            /// 对象 ID
            /// </summary>
            public enum ObjId
            {
                OBJID_CLIENT = -4
            }

            /// <summary>
            /// 可访问对象的状态
            /// </summary>
            public enum AccessibleStates
            {
                STATE_SYSTEM_FOCUSABLE = 0x100000
            }

            /// <summary>
            /// 可访问对象的角色
            /// </summary>
            public enum AccessibleRoles
            {
                ROLE_SYSTEM_CLIENT = 0xA
            }
            /// <summary>
            /// 通过窗口句柄，指定的访问对象的ID和接口的标识符得到对象的接口指针
            /// </summary>
            /// <param name="hwnd">要得到其IAccessible接口指针的对象所在的窗口的句柄。</param>
            /// <param name="dwObjectID">指定要得到的对象的ID。通常指定OBJID_CLIENT（-4）找到客户区，或指定OBJID_WINDOW（0）来找到整个窗口域。</param>
            /// <param name="refID">要得到的对象的接口的IID。通常指定为对象接口符（IID_IAccessible）</param>
            /// <param name="ppvObject">输出：如果此函数成功，生成的对象的地址将会写入此位置。通常要求为客户应用程序创建一个viod*变量，当不再需要对象时，使用该viod*变量获得指向对象IAccessible接口指针</param>
            /// <returns>如果此函数成功，返回S_OK;否则返回一个COM错误代码。</returns>
            [DllImport("Oleacc.dll")]
            public static extern int AccessibleObjectFromWindow(IntPtr hwnd, int dwObjectID, ref Guid refID, ref IAccessible ppvObject);
            /// <summary>
            /// Maps an accessible object back to the window handle that hosts it.
            /// </summary>
            [DllImport("Oleacc.dll")]
            public static extern int WindowFromAccessibleObject(IAccessible pacc, out IntPtr phwnd);

            /// <summary>
            /// Each filled slot of rgvarChildren holds either a full accessible object or a plain
            /// integer child ID for a simple element; pcObtained receives how many slots were
            /// written.
            /// </summary>
            [DllImport("Oleacc.dll")]
            public static extern int AccessibleChildren(
                IAccessible paccContainer,
                int iChildStart,
                int cChildren,
                [Out] object[] rgvarChildren,
            out int pcObtained);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void test(IntPtr imWindowHwnd)
        {
            //获得对话输入框
            IntPtr childPtr = Win32.FindWindowEx(imWindowHwnd, IntPtr.Zero, "WLXDUI", null);
            // Interface identifier passed as refID so the call returns an IAccessible pointer.
            var iid = new Guid(0x618736E0, 0x3C3D, 0x11CF, 0x81, 0xC, 0, 0xAA, 0, 0x38, 0x9B, 0x71);
            IAccessible app = null;
            // An hr of 0 is S_OK; any other result returns early with app still null.
            int hr = AccessibleObjectFromWindow(childPtr, OBJID_CLIENT, ref iid, ref app);
            if (hr != 0)
                return;
            // Stepping to the parent lets the walk cover the client object's siblings as well as
            // the client itself.
            app = (IAccessible)app.accParent;

            EnumeAccessibleChildObjects(app, EnumeAccessibleObjectsCallback);

        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool EnumeAccessibleObjectsCallback(IAccessible child)
        {
            //获取controls的可访问对象
            string name = null;
            try
            {
                // Missing.Value fills the optional child argument; a COM failure leaves name null
                // so the node counts as unnamed.
                name = child.get_accName(Missing.Value);
            }
            catch (Exception)
            {
            }

            //判断name属性是否通过
            if (!string.IsNullOrEmpty(name) && name.Equals("输入"))
            {
                // true tells the enumerator that the target was found and that it can stop
                // scanning this container.
                return true;
            }
            // Only nodes that report children are descended into, which also ends the recursion at
            // the leaves.
            int childCount = child.accChildCount;
            if (childCount > 0)
            {
                EnumeAccessibleChildObjects(child, EnumeAccessibleObjectsCallback);
            }
            return false;
        }

        /// <summary>
        /// 枚举获取所有子对象
        /// </summary>
        /// <param name="iAccessible"></param>
        /// <param name="enumeAccessibleObjectsCallback"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void EnumeAccessibleChildObjects(IAccessible iAccessible, Func<IAccessible, bool> enumeAccessibleObjectsCallback)
        {
            // With zero children the array is empty and the loop below does nothing.
            int childCount = iAccessible.accChildCount;
            //存储获取Accessible的Controls
            object[] vars = new object[childCount];
            int obtained;
            // CHILDID_SELF is 0 here, used as the start index, so children are requested from the
            // first one.
            AccessibleChildren(iAccessible, CHILDID_SELF, childCount, vars, out obtained);
            // The whole array is scanned rather than just obtained entries; unfilled slots stay
            // null and fail the IAccessible test, as do integer child IDs.
            foreach (object item in vars)
            {
                if (item is IAccessible)
                {
                    var child = (IAccessible)item;
                    bool isFound = enumeAccessibleObjectsCallback.Invoke(child);
                    //如果回调函数返回true表示已经完成任务，可以结束遍历
                    if (isFound)
                    {
                        return;
                    }
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static IAccessible FindAccessibleObjectsByName(IAccessible IACurrent, string name)
        {
            int childCount = IACurrent.accChildCount;
            object[] vars = new object[childCount];
            int obtained;
            //获取所有的accessibleChildren                    
            AccessibleChildren(IACurrent, 0, childCount, vars, out obtained);
            string str = null;
            // Entries that are plain child IDs or null are skipped.
            foreach (IAccessible child in vars.OfType<IAccessible>())
            {
                //获取controls的可访问对象
                try
                {
                    // Index 0 (CHILDID_SELF) asks each child for its own name.
                    str = child.accName[CHILDID_SELF];
                }
                catch (Exception)
                {
                }
                //判断name属性是否通过
                if (!string.IsNullOrEmpty(str))
                {
                    // The comparison is ordinal and case-sensitive, so "Input" does not match
                    // "input".
                    if (str.Equals(name))
                    {
                        return child;
                    }
                }
            }
            // Reached when no direct child matches, including when the container has no children.
            return null;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static object[] GetAccessibleChildren(IAccessible paccContainer)
        {
            object[] rgvarChildren = new object[paccContainer.accChildCount];
            int pcObtained;
            // Same fill as EnumeAccessibleChildObjects, but the raw array is returned with child
            // IDs and nulls left in place for the caller to filter.
            AccessibleChildren(paccContainer, 0, paccContainer.accChildCount, rgvarChildren,
                out pcObtained);
            return rgvarChildren;
        }
    }
}
