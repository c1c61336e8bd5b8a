/*
 * Hooks assembly resolution so that a dependency the runtime cannot find is loaded from a DLL
 * embedded as a manifest resource of this assembly.
 */
using System;
using System.Reflection;
using System.Windows;

namespace Signature_Wizard
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        public App()
        {
            // Registered in the constructor so the handler is in place before later code needs a
            // dependency; it is raised only when normal lookup fails.
            AppDomain.CurrentDomain.AssemblyResolve += (sender, args) =>
            {
                string resourceName = new AssemblyName(args.Name).Name + ".dll";
                // Builds namespace + ".Dlls." + simple name + ".dll", e.g. a request for "Foo,
                // Version=..." becomes "Signature_Wizard.Dlls.Foo.dll".
                resourceName = this.GetType().Namespace + ".Dlls." + resourceName;
                using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName))
                {
                    if (stream != null)
                    {
                        var assemblyData = new Byte[stream.Length];
                        stream.Read(assemblyData, 0, assemblyData.Length);
                        return Assembly.Load(assemblyData);
                    }

                    // Returning null leaves the failure to the runtime.
                    return null;
                }
            };
        }
    }
}
