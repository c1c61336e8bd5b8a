using System.Collections.ObjectModel;
using System.IO;
using Xunit;

namespace Signature_Wizard.Tests
{
    public class PlaceHolderItemTests
    {
        /// <summary>
        /// Step 0 adds a placeholder to the Data grid only if itemList doesn't contain it yet:
        /// one row per placeholder and signature, whatever file it was found in and whatever its value.
        /// </summary>
        [Fact]
        public void PlaceholderIsOneRowPerSignature()
        {
            ObservableCollection<PlaceHolderItem> itemList = new ObservableCollection<PlaceHolderItem>();
            string[] files = { "Office.htm", "Office.rtf", "Office.txt", "Private.htm" };

            foreach (string sFullFileName in files)
            {
                // Stripping the extension gives "Office" for all three Office files, so they probe
                // the same row.
                PlaceHolderItem placeholderitem = new PlaceHolderItem("Phone", "telephoneNumber&*Phone", Path.GetFileNameWithoutExtension(sFullFileName));
                if (!itemList.Contains(placeholderitem))
                {
                    // The added item carries a value the probe lacks, so the check must match rows
                    // regardless of value.
                    itemList.Add(new PlaceHolderItem("Phone", "telephoneNumber&*Phone", Path.GetFileNameWithoutExtension(sFullFileName), "+49 30 123"));
                }
            }

            // Four files give two rows, one per signature name.
            Assert.Equal(2, itemList.Count);
            Assert.Equal("Office", itemList[0].itemGroup);
            Assert.Equal("Private", itemList[1].itemGroup);
        }
    }
}
