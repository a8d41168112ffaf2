/*
 * Finds every concrete class in the DLLs beside the running assembly that implements an interface
 * named like T, and creates one instance of each on the given dispatcher. The callback first gets
 * the count through reserve, then each instance through addPlugin. Another method reads the
 * running assembly's file version.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Threading;
using System.Diagnostics.Contracts;
using System.Collections.Generic;
using System.Diagnostics;

namespace zenvedor.assembly { 
    public class AssemblyFactory {
        /// <summary>
        /// Reads the version from the file resource of the executing assembly's file on disk, not
        /// the assembly version.
        /// </summary>
        public static String PobierzNumerWersji() {
            Assembly thisAssembly = Assembly.GetExecutingAssembly();
            var fileInfo = FileVersionInfo.GetVersionInfo(thisAssembly.Location);

            return fileInfo.FileVersion;
        }

        public static void loadLibraries<T>( IAssemblyLoaderCallback<T> uiOwner, DispatcherObject uiDispatcher ) {
            string location = Path.GetDirectoryName( Assembly.GetExecutingAssembly().Location );
            string[] libraries = Directory.GetFiles( location, "*.dll" );
            ICollection<Assembly> assemblies = new List<Assembly>( libraries.Length );

            foreach ( string lib in libraries ) {
                try {
                    // GetAssemblyName throws for DLLs that are not .NET assemblies, and the catch
                    // skips those files.
                    AssemblyName assName = AssemblyName.GetAssemblyName( lib );
                    Assembly assembly = Assembly.Load( assName );
                    
                    assemblies.Add( assembly );
                }
                catch ( Exception e ) {
                }
            }
            
            List<Type> assemblyTypes = new List<Type>();

            foreach ( Assembly assembly in assemblies ) {
                assemblyTypes.AddRange( loadTypeFromAssembly<T>( assembly ) );
            }

            // Reserve runs before any creation task is queued, so the callback knows the total
            // before the first addPlugin; with zero types nothing is queued at all.
            uiOwner.reserve( assemblyTypes.Count );
            
            foreach ( Type type in assemblyTypes ) {
                // BeginInvoke returns at once; instances are created later on the dispatcher's
                // thread, in queued order.
                uiDispatcher.Dispatcher.BeginInvoke( (Action) ( () => {
                    try {
                        T page = (T) Activator.CreateInstance( type );

                        uiOwner.addPlugin( page );
                    }
                    catch ( Exception e ) {
                        throw e;
                    }
                }) );
            }
        }

        private static ICollection<Type> loadTypeFromAssembly<TInterface>( Assembly assembly ) {
            ICollection<Type> ret = new List<Type>();
            Type[] assemblyTypes;
            // Types that fail to load (a referenced assembly is missing) are left out; the rest are
            // still searched.
            try {
                assemblyTypes = assembly.GetTypes();
            }
            catch ( ReflectionTypeLoadException e ) {
                assemblyTypes = Array.FindAll( e.Types, type => type != null );
            }
            
            foreach ( Type type in assemblyTypes ) {
                // GetInterface compares by simple name, so T's namespace is not checked.
                if ( !type.IsInterface && !type.IsAbstract && type.GetInterface( typeof( TInterface ).Name ) != null ) {
                    ret.Add( type );
                }
            }

            return ret;
        }
    }
}
