namespace QUALERIO.Function.Xml {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/")]
    public class XmlReportDeletedObject {
        
        private string objectNameField;
        
        private string objectSizeField;

        private string additionalMessageField;

        private string objectTimeField;

        private int diskIdField;

        private bool isSubTaskField;

        public string ObjectName {
            get {
                return this.objectNameField;
            }
            set {
                this.objectNameField = value;
            }
        }
        
        public string ObjectSize {
            get {
                return this.objectSizeField;
            }
            set {
                this.objectSizeField = value;
            }
        }

        public string AdditionalMessage {
            get {
                return this.additionalMessageField;
            }
            set {
                this.additionalMessageField = value;
            }
        }

        public string ObjectTime {
            get {
                return this.objectTimeField;
            }
            set {
                this.objectTimeField = value;
            }
        }

        public int DiskId {
            get {
                return this.diskIdField;
            }
            set {
                this.diskIdField = value;
            }
        }

        public bool IsSubTask {
            get {
                return this.isSubTaskField;
            }
            set {
                this.isSubTaskField = value;
            }
        }
    }
}
