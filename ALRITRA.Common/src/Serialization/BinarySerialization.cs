/*
 * Turns an instance into a byte array with BinaryFormatter and turns such bytes back into an
 * object. SerializeToBinary writes the runtime type of this, so a derived type and its fields must
 * be serializable; DeserializeFrom returns a plain object that the caller casts.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

using System.Runtime.CompilerServices;

namespace ALRITRA.Common.Serialization
{
    [System.Serializable]
    public class BinarySerialization
    {
        #region 

        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte[] SerializeToBinary()
        {

            #region 

            MemoryStream ms = new MemoryStream();
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Serialize(ms, this);
            // Rewinding is needed because after Serialize the position sits at the end, and Read
            // would copy nothing.
            ms.Position = 0;
            byte[] buffer = new byte[ms.Length];
            ms.Read(buffer, 0, buffer.Length);
            ms.Close();

            return buffer;

            #endregion

        }

        #endregion

        #region 

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static object DeserializeFrom(byte[] bytes)
        {

            #region 

            object obj = null;
            // Null input gives null rather than an exception, but an empty or malformed array
            // still reaches Deserialize.
            if (bytes == null)
            {
                return obj;
            }

            MemoryStream ms = new MemoryStream(bytes);
            ms.Position = 0;
            BinaryFormatter formatter = new BinaryFormatter();
            obj = formatter.Deserialize(ms);
            ms.Close();

            return obj;

            #endregion

        }

        #endregion

    }
}
