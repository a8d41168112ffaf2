/*
 * Exposes a list of name, label and value entries and a save operation.
 */
using System.Collections.Generic;

namespace zenvedor.settings {
    public interface ISettingsDefinition {
        List<SettingsObject> getProperties();
        void save();
    }
}
