using System.ComponentModel;
using System.Globalization;
using System.Resources;

namespace MuDbToolsGui
{
    [System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCode]
    internal class Resource1
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal Resource1()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("MuDbToolsGui.Resource1", typeof(Resource1).Assembly);
                }

                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static byte[] arquivo
        {
            get { return (byte[])ResourceManager.GetObject("arquivo", resourceCulture); }
        }

        internal static byte[] bloquear
        {
            get { return (byte[])ResourceManager.GetObject("bloquear", resourceCulture); }
        }

        internal static byte[] clonar
        {
            get { return (byte[])ResourceManager.GetObject("clonar", resourceCulture); }
        }

        internal static byte[] desbloquear
        {
            get { return (byte[])ResourceManager.GetObject("desbloquear", resourceCulture); }
        }

        internal static byte[] download
        {
            get { return (byte[])ResourceManager.GetObject("download", resourceCulture); }
        }

        internal static byte[] editar
        {
            get { return (byte[])ResourceManager.GetObject("editar", resourceCulture); }
        }

        internal static byte[] excluir
        {
            get { return (byte[])ResourceManager.GetObject("excluir", resourceCulture); }
        }

        internal static byte[] info
        {
            get { return (byte[])ResourceManager.GetObject("info", resourceCulture); }
        }

        internal static byte[] salvar
        {
            get { return (byte[])ResourceManager.GetObject("salvar", resourceCulture); }
        }
    }
}
