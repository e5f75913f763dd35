#pragma warning disable 1591

namespace GalviZa.Droid {
    
    
    /// <summary>
    ///  A class that contains auto generated resources like Java to C# code
    ///  </summary>
    public partial class Resource {

        public partial class Styleable {
            
            private Styleable() {
            }
        }

        public class Xml {
            
            static Xml() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            
            // aapt resource value: 0x7f130000
            public const int com_android_billingclient_phenotype = 2131951616;
            
            // aapt resource value: 0x7f130001
            public const int image_share_filepaths = 2131951617;
            
            // aapt resource value: 0x7f130002
            public const int network_security_config = 2131951618;
            
            // aapt resource value: 0x7f130003
            public const int provider_paths = 2131951619;
            
            // aapt resource value: 0x7f130004
            public const int xamarin_essentials_fileprovider_file_paths = 2131951620;
            
            private Xml() {
            }
        }
    }
}
#pragma warning restore 1591
