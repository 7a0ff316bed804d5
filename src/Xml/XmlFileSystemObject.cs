/*
 * Holds one entry of a file-system listing: its name, whether it is a file or a folder, its size
 * in bytes and a reparse-point flag. The constructors fix name and type, while size and the flag
 * can be changed later.
 */
namespace QUALERIO.Function.Xml {

    public enum XmlFileSystemObjectType {
        File,
        Folder
    }

    /// <summary>
    /// A file or folder of a listing, with its size in bytes.
    /// </summary>
    public class XmlFileSystemObject {

        private string nameField;

        private XmlFileSystemObjectType typeField;

        private long sizeField;

        /// <summary>
        /// Both constructors leave this false; only the IsReparsePoint setter changes it.
        /// </summary>
        private bool isReparsePointField;

        public XmlFileSystemObject(string name, XmlFileSystemObjectType type) {
            this.nameField = name;
            this.typeField = type;
        }

        /// <summary>
        /// Chains to the two-argument constructor, which on its own leaves the size at 0.
        /// </summary>
        public XmlFileSystemObject(string name, XmlFileSystemObjectType type, long size) : this(name, type) {
            this.sizeField = size;
        }

        public string Name {
            get {
                return this.nameField;
            }
        }

        public XmlFileSystemObjectType Type {
            get {
                return this.typeField;
            }
        }

        public long Size {
            get {
                return this.sizeField;
            }
            set {
                this.sizeField = value;
            }
        }

        public bool IsReparsePoint {
            get {
                return this.isReparsePointField;
            }
            set {
                this.isReparsePointField = value;
            }
        }
    }
}
