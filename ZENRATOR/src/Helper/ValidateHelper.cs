/*
 * Collects WPF elements, each paired with a display name, and checks WPF's Validation error state
 * on each. IsValidationOk answers yes or no, while ValidateAllByStep stops at the first element
 * with errors and builds a message from its name and first error. The params overload of
 * AddElement replaces the whole list, and the named overload appends to it. So a caller mixing
 * both must call the params form first, or its named entries are dropped.
 */
using System.Collections.Generic;
using System.Windows;
using System.Collections;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using ZENRATOR.Model;

namespace ZENRATOR.Helper
{
   public class ValidateHelper
    {
       
        /// <summary>
        /// 需要验证的元素
        /// </summary>
        private IList _elements = null;

        public ValidateHelper() {
            _elements = new ArrayList();
        }
        /// <summary>
        /// 验证元素是否有效
        /// </summary>
        /// <returns></returns>
        public bool IsValidationOk()
        {
            // A null or empty list counts as valid, so after AddElement(null) every check passes.
            if (_elements == null || _elements.Count == 0)
            {
                return true;
            }
            foreach (ValidationObject element in _elements)
            {
                if (Validation.GetHasError(element.Element))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Elements are checked in the order they were added, and only the first failing one is
        /// reported.
        /// </summary>
        public Result ValidateAllByStep() {
            Result r=new Result();
            // Succeed starts false so that the early return on an error reports failure without
            // setting it again.
            r.Succeed=false;
            if (_elements == null || _elements.Count == 0)
            {
                r.Succeed=true;
                return r;
            }
            foreach (ValidationObject element in _elements)
            {
                if (Validation.GetHasError(element.Element))
                {
                    // Only the first error of the element is used, even when it has several.
                    ReadOnlyObservableCollection<ValidationError> errors =Validation.GetErrors(element.Element);
                     // For example, FieldName "Phone" with error content "Required" gives
                     // "【Phone】Required"; elements added through the params overload have an empty
                     // name and give "【】Required".
                     r.Message =string.Format("【{0}】{1}",element.FieldName, errors[0].ErrorContent);
                    return r;
                    
                }
            }
            r.Succeed = true;
            return r;

        
        }

        /// <summary>
        /// 添加验证元素，
        /// </summary>
        /// <param name="args">元素可以是Window，Panel，TextBox，ComboBox等控件</param>
        public void AddElement(params DependencyObject[] args)
        {
            if (args == null)
            {
                _elements = null;
                return;
            }
            // A new list replaces the old one, dropping every element added before, named ones
            // included.
            _elements = new ArrayList();
            foreach (DependencyObject element in args)
            {
                _elements.Add(new ValidationObject(string.Empty, element));
            }
        }

        public void AddElement(string fieldName,DependencyObject element)
        {
            // Appends to the list made by the constructor or by the last params call.
            _elements.Add(new ValidationObject(fieldName, element));
        
        }
    }

    /// <summary>
    /// Pairs the element to check with the name shown in front of its error message.
    /// </summary>
    public class ValidationObject {
        private DependencyObject element;
        private string fieldName;

        public DependencyObject Element
        {
            get { return element; }
            set { element = value; }
        }
        public string FieldName
        {
            get { return fieldName; }
            set { fieldName = value; }
        }

        public ValidationObject(string fieldName, DependencyObject element) {
            this.FieldName = fieldName;
            this.Element = element;
        
        }
    
    
    }
}
