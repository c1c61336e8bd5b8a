/*
 * Checks that DataGrid column bindings in MainWindow.xaml name properties of each grid's item
 * class by reading the XAML as XML, extracting binding paths, and looking each up by reflection.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

namespace Signature_Wizard.Tests
{
    public class MainWindowBindingTests
    {
        /// <summary>
        /// x:Name is in the XAML language namespace, so a bare "Name" lookup would not find it.
        /// </summary>
        private static readonly XNamespace xaml = "http://schemas.microsoft.com/winfx/2006/xaml";

        /// <summary>
        /// Every {Binding path} in a DataGrid's columns names a property of the grid's item class.
        /// </summary>
        [Theory]
        [InlineData("DataGrid_EnterData", typeof(PlaceHolderItem))]
        [InlineData("Datagrid_SelectSignatures", typeof(EmailAdressItem))]
        public void ColumnBindingsNamePropertiesOfTheItemClass(string sGridName, Type itemType)
        {
            XElement grid = XDocument.Load("MainWindow.xaml").Descendants()
                .Single(element => (string)element.Attribute(xaml + "Name") == sGridName);
            // The capture stops at a comma, brace or whitespace, so "{Binding itemGroup,
            // Mode=OneWay}" yields "itemGroup".
            string[] paths = grid.Elements().Single(element => element.Name.LocalName == "DataGrid.Columns")
                .Descendants().Attributes()
                .Select(attribute => Regex.Match(attribute.Value, @"^\{Binding\s+([^,}\s]+)"))
                .Where(match => match.Success)
                .Select(match => match.Groups[1].Value).ToArray();

            // Keeps the test from passing when no binding matched at all.
            Assert.NotEmpty(paths);
            Assert.DoesNotContain(paths, path => itemType.GetProperty(path) == null);
        }
    }
}
