/*
 * Deep-copies an object by serializing it with BinaryFormatter into memory and reading it back.
 * Every object in its graph must be serializable, or Serialize throws.
 */
using System; 
using System.IO; 
using System.Runtime.Serialization.Formatters.Binary; 

namespace calvonor {
    [System.Serializable]
    public class CloneObject
    {
        public static void initialize()
        {}

        public CloneObject clone()
        {
            return CloneObject.clone(this);
        }

        public static T clone<T>(T src)
        {
            using (MemoryStream m = new MemoryStream()) 
            { 
                BinaryFormatter b = new BinaryFormatter(); 
                b.Serialize(m, src); 
                // The stream is rewound so that Deserialize reads from the start.
                m.Position = 0; 
                return (T)b.Deserialize(m); 
            } 
        }
    }
}
