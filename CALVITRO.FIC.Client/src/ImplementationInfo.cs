/*
 * Describes one implementation type found in a plugin file. It keeps the type and the file path,
 * and it records the file's last write time as text. It also creates one instance during
 * construction, and the name, author, description and version are read from that instance.
 * GetInstance builds a new object on each call, and CompareTo sorts entries by name.
 */
using System;
using System.IO;
using CALVITRO.FIC.Lib.Basic.Classes;

namespace CALVITRO.FIC.Client
{
   public class ImplementationInfo : IComparable<ImplementationInfo>
    {
        public readonly Type Type;
        public readonly string FileName;
        private Implementation Instance;
        public string ImplementationAuthor => Instance.Author;
        public string ImplementationName => Instance.Name;
        public string ImplementationDescription => Instance.Description;
        public Guid ImplementationGUID => Type.GUID;
        public string ImplementationVersion => Instance.Version;
        public string Date => _Date;
        private readonly string _Date;

        public ImplementationInfo(Type type, string fileName) 
        {
            Type = type;
            FileName = fileName;
            FileInfo fInfo = new FileInfo(fileName);
            // The date text uses the current culture's format.
            _Date = fInfo.LastWriteTime.ToString();
            
            Instance = GetInstance();
        }

        public Implementation GetInstance()
        {
            // Without a public parameterless constructor, the lookup yields nothing and Invoke
            // throws, and that failure leaves the constructor.
            System.Reflection.ConstructorInfo constructorInfo = Type.GetConstructor(new Type[] { });
            return (Implementation)constructorInfo.Invoke(null);
        }

        public string ToInfoString()
        {
            return $"{ImplementationName} ({ImplementationVersion}) [{Date}]";
        }

        public int CompareTo(ImplementationInfo other)
        {
            return string.Compare(ImplementationName,other.ImplementationName);
        }
    }
}
