using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Serialize
{
    /// <summary>
    /// Turns a [Serializable] object graph into bytes, so that the settings can be handed to the
    /// compiled script's entry method as a byte array.
    /// </summary>
    public class Serialize
    {
        public byte[] ToByte(object obj)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                new BinaryFormatter().Serialize(ms, obj);
                return ms.ToArray();
            }
        }
    }
}
