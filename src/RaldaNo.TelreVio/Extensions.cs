using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace RaldaNo.TelreVio
{
	public static class Extensions
	{
		/// <summary>
		/// Are we in design mode? Works for controls, forms, and the app.
		/// </summary>
		public static bool IsInDesignMode(this Control source)
		{
			var returnValue = (LicenseManager.UsageMode == LicenseUsageMode.Designtime);

			// Walks up the parent chain so a child control also counts as in design mode when any
			// sited ancestor is in the designer.
			while (!returnValue && source != null)
			{
				if(source.Site != null)
				{
					returnValue |= source.Site.DesignMode;
				}
				source = source.Parent;
			}

			return returnValue;
		}
	}
}
