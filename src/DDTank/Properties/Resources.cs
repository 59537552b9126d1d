using System.Reflection;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Drawing;
using System.Resources;
using System.Globalization;
using System.ComponentModel;

namespace DDTank.Properties
{
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [DebuggerNonUserCode]
    internal class Resources
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        private static Bitmap _logo;

        private static Bitmap _regua;

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (ReferenceEquals(resourceMan, null))
                    resourceMan = new("DDTank.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get => resourceCulture;
            set => resourceCulture = value;
        }

        internal static Bitmap Logo
        {
            get
            {
                _logo ??= (Bitmap)ResourceManager.GetObject("Logo", resourceCulture);
                return _logo;
            }
        }

        internal static Bitmap Regua
        {
            get
            {
                _regua ??= (Bitmap)ResourceManager.GetObject("Regua", resourceCulture);
                return _regua;
            }
        }

        public Resources()
        {
        }
    }
}
