using System;
using System.Data.Common;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Options;

namespace Sydatra.Hardware.Printers
{
    /// <summary>
    /// Shtrih-M-T printer
    /// </summary>
    public partial class ShtrihPrinter : TextPrinterBase
    {
		private void SendTag(int tagNumber, int tagType, bool send, bool sendOpertation, int tagValue)
		{
            Driver.TagNumber = tagNumber;
			Driver.TagType = tagType;
			Driver.TagValueInt = tagValue;
            if (sendOpertation)
            {
                Driver.FNSendTagOperation();
            }
            else if (send)
            {
                Driver.FNSendTag();
            }
            else
            {
                Driver.FNAddTag();
            }
            AssertResult(String.Format(Properties.Resources.ShtrihPrinter_SendTag_SettingTag0Value1, tagNumber, tagValue));
        }

        /// <summary>
        /// Sends the tag.
        /// </summary>
        /// <param name="tagNumber">The tag number.</param>
        /// <param name="tagType">Type of the tag.</param>
        /// <param name="send">if set to <c>true</c> [send].</param>
        /// <param name="sendOpertation">if set to <c>true</c> [send opertation].</param>
        /// <param name="tagValue">The tag value.</param>
        public void SendTag(int tagNumber, int tagType, bool send, bool sendOpertation, string tagValue)
        {
            Driver.TagNumber = tagNumber;
			Driver.TagType = tagType;
			Driver.TagValueStr = tagValue.Trim();

			if (sendOpertation)
			{
				Driver.FNSendTagOperation();
			}
			else if (send)
			{
				Driver.FNSendTag();
			}
			else
			{
				Driver.FNAddTag();
			}

            AssertResult(String.Format(Properties.Resources.ShtrihPrinter_SendTag_SettingTag0Value1, tagNumber, tagValue));
        }
    }
}
