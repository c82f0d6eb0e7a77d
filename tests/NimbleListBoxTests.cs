/*
 * Renders NimbleListBox over three fruit names, with count label formats, a placeholder and header
 * and footer markup, and records each SelectedItemsChanged event as a string. Each test then
 * drives clicks or the SelectItems, SelectAll and SelectNone methods. It checks the rendered
 * labels, the items marked selected and the recorded event sequence. Only events raised after
 * RenderListBox attaches its handler reach _events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Bunit;
using Nimble.Blazor.Components;
using Smart.Blazor;
using Xunit;
namespace Nimble.Blazor.Tests
{
    /// <summary>
    /// Renders the real NimbleListBox, with the Smart.Blazor stand-in inside it, and drives each job.
    /// </summary>
    public class NimbleListBoxTests : BunitContext
    {
        private static readonly string[] Fruits = { "Apple", "Banana", "Cherry" };

        private readonly List<string> _events = new List<string>();

        private IRenderedComponent<NimbleListBox> RenderListBox(
            ListSelectionMode selectionMode = ListSelectionMode.ZeroOrMany)
        {
            var cut = Render<NimbleListBox>(parameters => parameters
                .Add(p => p.Items, Fruits)
                .Add(p => p.ListCountLabelFormat, "{0} Results")
                .Add(p => p.CurrentlySelectedLabelFormat, "{0} Selected")
                .Add(p => p.SelectionMode, selectionMode)
                .Add(p => p.Placeholder, "No matches")
                .Add(p => p.HeaderContent, "<input class=\"search\" />")
                .Add(p => p.FooterContent, "<button class=\"all\">All</button>"));
            // Each event is recorded as comma-joined indexes, a colon, then comma-joined values,
            // so an empty selection records ":".
            cut.Instance.SelectedItemsChanged += (sender, e) => _events.Add(
                string.Join(",", e.SelectedIndexes) + ":" + string.Join(",", e.SelectedValues));
            return cut;
        }

        /// <summary>
        /// Joins the text of every element matching the selector with commas, so no match yields an
        /// empty string.
        /// </summary>
        private static string Text(IRenderedComponent<NimbleListBox> cut, string selector) =>
            string.Join(",", cut.FindAll(selector).Select(element => element.TextContent));

        [Fact]
        public void ShowsItemsCountHeaderFooterAndPlaceholder()
        {
            var cut = RenderListBox();

            Assert.Equal("Apple,Banana,Cherry", Text(cut, ".smart-list-item"));
            Assert.Equal("3 Results", Text(cut, "#" + NimbleListBox.ListCountId));
            Assert.Single(cut.FindAll($".{NimbleListBox.HeaderContentClass} input.search"));
            Assert.Single(cut.FindAll($".{NimbleListBox.FooterContentClass} button.all"));

            // With no items, the placeholder is expected to show, and "{0} Results" is expected to
            // give "0 Results".
            cut.Render(parameters => parameters.Add(p => p.Items, Array.Empty<string>()));

            Assert.Equal("No matches", Text(cut, ".smart-list-box-placeholder"));
            Assert.Equal("0 Results", Text(cut, "#" + NimbleListBox.ListCountId));
        }

        [Fact]
        public void ClicksSelectInOrderAndASecondClickDeselects()
        {
            var cut = RenderListBox();

            cut.FindAll(".smart-list-item")[2].Click();
            cut.FindAll(".smart-list-item")[0].Click();
            Assert.Equal("2 Selected", Text(cut, "#" + NimbleListBox.SelectedItemsCountId));
            cut.FindAll(".smart-list-item")[2].Click();

            // Selection order is kept: clicking Cherry gives 2, Apple then gives 2,0, and clicking
            // Cherry again deselects it, leaving 0.
            Assert.Equal(new[] { "2:Cherry", "2,0:Cherry,Apple", "0:Apple" }, _events);
            Assert.Equal("1 Selected", Text(cut, "#" + NimbleListBox.SelectedItemsCountId));

            cut.FindAll(".smart-list-item")[2].Click();
            // Cherry is reselected, making 0,2, before the items shrink to two; the next event
            // expects index 2 to be gone, so clicking Banana yields 0,1.
            cut.Render(parameters => parameters.Add(p => p.Items, new[] { "Apple", "Banana" }));
            cut.FindAll(".smart-list-item")[1].Click();

            Assert.Equal("0,1:Apple,Banana", _events.Last());
            Assert.Equal("2 Selected", Text(cut, "#" + NimbleListBox.SelectedItemsCountId));

            // An empty format string is expected to render an empty selected-count label.
            cut.Render(parameters => parameters.Add(p => p.CurrentlySelectedLabelFormat, string.Empty));

            Assert.Equal(string.Empty, Text(cut, "#" + NimbleListBox.SelectedItemsCountId));
        }

        [Fact]
        public async Task SelectItemsAllAndNoneMarkTheListAndReportOnlyRealChanges()
        {
            var cut = RenderListBox();

            await cut.InvokeAsync(() => cut.Instance.SelectItems(1, 2));
            Assert.Equal("Banana,Cherry", Text(cut, ".selected"));
            // Repeating an identical selection, like the second SelectNone below, must raise no
            // event, which is why only three events are expected.
            await cut.InvokeAsync(() => cut.Instance.SelectItems(1, 2));
            await cut.InvokeAsync(() => cut.Instance.SelectAll());
            Assert.Equal("3 Selected", Text(cut, "#" + NimbleListBox.SelectedItemsCountId));
            await cut.InvokeAsync(() => cut.Instance.SelectNone());
            await cut.InvokeAsync(() => cut.Instance.SelectNone());

            Assert.Equal(new[] { "1,2:Banana,Cherry", "0,1,2:Apple,Banana,Cherry", ":" }, _events);
            Assert.Equal(string.Empty, Text(cut, ".selected"));
            Assert.Equal("0 Selected", Text(cut, "#" + NimbleListBox.SelectedItemsCountId));
        }

        [Fact]
        public async Task SelectItemsIsIgnoredInNoneModeAndRejectedInOneMode()
        {
            var none = RenderListBox(ListSelectionMode.None);

            // In None mode, SelectItems is expected to change nothing and raise no event.
            await none.InvokeAsync(() => none.Instance.SelectItems(0));

            Assert.Empty(_events);
            Assert.Equal(string.Empty, Text(none, ".selected"));
            Assert.Equal("0 Selected", Text(none, "#" + NimbleListBox.SelectedItemsCountId));

            var one = RenderListBox(ListSelectionMode.One);

            // Called directly rather than through InvokeAsync, so the exception from One mode
            // reaches Assert.Throws synchronously.
            Assert.Throws<NotImplementedException>(() => one.Instance.SelectItems(0));
        }
    }
}
