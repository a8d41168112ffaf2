/*
 * Collects plugin instances and runs the finish action with the whole list when the count set by
 * reserve is reached, or at once if reserve gets zero.
 */
using System.Collections.Generic;
using System;

namespace zenvedor.assembly {
    public class AssemblyLoaderCallback<T>: IAssemblyLoaderCallback<T> {
        private Action<List<T>> actionOnFinish;
        private List<T> pluginPages = new List<T>();
        private int pluginsToLoad = 0;

        public AssemblyLoaderCallback( Action<List<T>> actionOnFinish ) {
            this.actionOnFinish = actionOnFinish;
        }

        void IAssemblyLoaderCallback<T>.addPlugin( T page ) {
            pluginPages.Add( page );

            // The action fires when the last expected instance arrives, which relies on reserve
            // having been called first.
            if ( pluginPages.Count == pluginsToLoad ) {
                actionOnFinish.Invoke( pluginPages );
            }
        }

        void IAssemblyLoaderCallback<T>.reserve( int amount ) {
            pluginsToLoad = amount;

            if ( amount == 0 ) {
                actionOnFinish.Invoke( pluginPages );
            }
        }
    }
}
