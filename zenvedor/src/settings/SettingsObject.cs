/*
 * Holds one setting as three plain string properties: Name, Label and Value.
 */
using System;

namespace zenvedor.settings {
    public class SettingsObject {
        private String name;
        private String label;
        private String value;

        public String Name {
            get { return name; }
            set { name = value; }
        }

        public String Label {
            get { return label; }
            set { label = value; }
        }

        public String Value {
            get { return value; }
            // this.value is needed because the setter's implicit parameter is also called value.
            set { this.value = value; }
        }
    }
}
