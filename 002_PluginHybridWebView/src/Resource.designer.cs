#pragma warning disable 1591

namespace Plugin.HybridWebView
{
	public partial class Resource
	{
		
		public partial class Style
		{
			
			private Style()
			{
			}
		}
	}
}
