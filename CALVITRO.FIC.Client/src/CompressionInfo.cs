/*
 * Describes one compression type found in a plugin file. It stores the type, its file path and the
 * file's last write time as text, and it builds one instance during construction so that the name,
 * author, description and version can be read from it. GetInstance creates a new object on every
 * call, and CompareTo orders entries by name.
 */
using System;
using System.IO;
using CALVITRO.FIC.Lib.Basic.Compression;

namespace CALVITRO.FIC.Client
{
    public class CompressionInfo : IComparable<CompressionInfo>
    {
        public readonly Type Type;
        public readonly string FileName;
        private Compression Instance;
        public string CompressionAuthor => Instance.Author;
        public string CompressionName => Instance.Name;
        public string CompressionDescription => Instance.Description;
        public Guid CompressionGUID => Type.GUID;
        public string CompressionVersion => Instance.Version;
        public string Date => _Date;
        private readonly string _Date;

        public CompressionInfo(Type type, string fileName)
        {
            Type = type;
            FileName = fileName;
            FileInfo fInfo = new FileInfo(fileName);
            _Date = fInfo.LastWriteTime.ToString();

            Instance = GetInstance();
        }

        public Compression GetInstance()
        {
            // An empty type array selects the public parameterless constructor. If there is none,
            // Invoke throws, and the importer catches that.
            System.Reflection.ConstructorInfo constructorInfo = Type.GetConstructor(new Type[] { });
            return (Compression)constructorInfo.Invoke(null);
        }

        public string ToInfoString()
        {
            return $"{CompressionName} ({CompressionVersion}) [{Date}]";
        }

        public int CompareTo(CompressionInfo other)
        {
            return string.Compare(CompressionName, other.CompressionName);
        }
    }
}
