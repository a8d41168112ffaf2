/*
 * Declares what a plugin returns: menu items, an assembly name, and lists of defined and
 * subscribed events.
 */
using System.Collections.Generic;
using zenvedor.controls;
using zenvedor.events;

namespace zenvedor.plugin {
    public interface IPluginDefinition {
        List<IItemExtender> getMenuElements();
        string getAssemblyName();
        List<PEvent> getEventsDefinition();
        List<PEvent> getSubscribedEvents();
    }
}
