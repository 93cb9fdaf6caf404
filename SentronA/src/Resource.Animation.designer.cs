#pragma warning disable 1591

namespace SentronA {
	
	
	public partial class Resource {
		
		public class Animation {
			
			public const int blink_animation_default = 2130771968;
			
			public const int fab_rotation = 2130771969;
			
			public const int hide_fab_rotation = 2130771970;
			
			static Animation() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Animation() {
			}
		}
		
		public class Array {
			
			public const int connectionType_3wa = 2130837504;
			
			public const int connectionType_serial = 2130837505;
			
			public const int toplevel_devices = 2130837506;
			
			static Array() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Array() {
			}
		}
		
		public class Mipmap {
			
			public const int ic_delete_black_24dp = 2131820544;
			
			static Mipmap() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Mipmap() {
			}
		}
		
		public class Style {
			
			public const int MyTheme = 2131886080;
			
			public const int MyTheme_Splash = 2131886081;
			
			public const int PopupToolbarStyle = 2131886082;
			
			public const int Toolbar_TitleText = 2131886083;
			
			static Style() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style() {
			}
		}
		
		public class Xml {
			
			public const int breadcrumb_item = 2131951616;
			
			public const int file_paths = 2131951617;
			
			static Xml() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Xml() {
			}
		}
	}
}
#pragma warning restore 1591
