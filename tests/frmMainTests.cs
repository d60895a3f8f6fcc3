/*
 * Drives frmMain the way a user would, finding its private control fields by reflection, clicking
 * buttons and calling protected On... methods to raise events that have no public trigger, against
 * the stub service shared by every test in the class. A modal dialog blocks the click that opens
 * it, so Answer arms a WinForms timer before that click, and the timer acts inside the dialog's
 * own message loop. Each test gets a new, shown frmMain that Dispose releases, and test
 * parallelization is turned off for the whole assembly.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WebServiceCall.Tests
{
    /// <summary>
    /// Each job done as a user would, on frmMain as Program creates it, by raising the controls'
    /// own events; modal dialogs and message boxes are answered from a timer on this thread.
    /// </summary>
    public class frmMainTests : IClassFixture<StubService>, IDisposable
    {
        /// <summary>
        /// Reaches both private and public instance members, such as the designer's control fields
        /// and protected methods like OnDoubleClick.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        readonly StubService stub;
        /// <summary>
        /// xUnit builds a new instance of this class for each test, so every test starts from a
        /// fresh form.
        /// </summary>
        readonly frmMain main = new frmMain();

        public frmMainTests(StubService stub)
        {
            this.stub = stub;
            // The form is shown so that its controls' Visible values reflect their own settings; a
            // control on a hidden form always reports false.
            main.Show();
        }

        public void Dispose()
        {
            main.Dispose();
        }

        static T Get<T>(object owner, string name)
        {
            // A missing field name ends in a NullReferenceException, and a field of another type
            // fails the cast.
            return (T)owner.GetType().GetField(name, Any).GetValue(owner);
        }

        T Control<T>(string name) where T : Control
        {
            return Get<T>(main, name);
        }

        static void Raise(Control control, string method, EventArgs e)
        {
            control.GetType().GetMethod(method, Any).Invoke(control, new object[] { e });
        }

        /// <summary>Runs the action on the next modal form that opens; the function returned stops
        /// waiting and gives that form, or null if none opened.</summary>
        static Func<Form> Answer(Action<Form> action)
        {
            Form answered = null;
            // This timer ticks on the UI thread, including while ShowDialog or a message box runs
            // its own loop, which is how the action reaches a dialog that blocks the caller.
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // The newest modal, visible form without a DialogResult is taken, so a dialog
                // already answered and closing is not picked again; message boxes are found here
                // as forms too.
                Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible && f.DialogResult == DialogResult.None);
                if (form == null) return;
                // The timer is disposed before the action runs, so each Answer handles one form
                // only, even when the action blocks in a further dialog it opens.
                timer.Dispose();
                answered = form;
                action(form);
            };
            timer.Start();
            // Calling the returned function after the click stops a timer that found nothing and
            // gives the answered form, or null.
            return () => { timer.Dispose(); return answered; };
        }

        static void Press(Form form, string text)
        {
            // Ampersand mnemonics are removed so "&OK" matches "OK"; First throws if no button has
            // that text.
            form.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == text).PerformClick();
        }

        void Execute(string url)
        {
            Control<TextBox>("txtServiceUrl").Text = url;
            Control<Button>("btnExecuteUrl").PerformClick();
        }

        void DoubleClick(string list, string item)
        {
            ListBox listBox = Control<ListBox>(list);
            // The item is selected first, as a user's click would select it, so the double-click
            // acts on it.
            listBox.SelectedItem = item;
            Raise(listBox, "OnDoubleClick", EventArgs.Empty);
        }

        void SelectMethod(string method)
        {
            // Walks the whole path a user takes: load the service, open Sample, then open the
            // method.
            Execute(stub.Url);
            DoubleClick("lstServices", "Sample");
            DoubleClick("lstWebMethods", method);
        }

        /// <summary>Fills and submits frmParameters; returns its labels.</summary>
        string[] AddParameters(params string[] values)
        {
            string[] labels = null;
            // Armed before the click, since btnAddParameters shows frmParameters modally and
            // returns only after Submit closes it; labels stays null if no dialog opened.
            Answer(form =>
            {
                labels = ((frmParameters)form).Controls.OfType<Label>().Select(l => l.Text).ToArray();
                for (int i = 0; i < values.Length; i++)
                    form.Controls["txtParam" + i + "Value"].Text = values[i];
                Press(form, "Submit");
            });
            Control<Button>("btnAddParameters").PerformClick();
            return labels;
        }

        string Call(string method, params string[] values)
        {
            SelectMethod(method);
            AddParameters(values);
            Control<Button>("btnCall").PerformClick();
            // The result is read once btnCall's click has returned, the call being done within it.
            return Control<TextBox>("txtFinalResult").Text;
        }

        [Fact]
        public void Start_shows_the_main_window_with_its_icon_and_controls()
        {
            Assert.Equal("Call Any Web Service to test Instantly using Soap 1.2 protocol", main.Text);
            // A fresh Form gives the shared default icon, so a different object means frmMain sets
            // its own.
            Assert.NotSame(new Form().Icon, main.Icon);
            // Counts only the form's direct child controls, not controls nested inside them.
            Assert.Equal(22, main.Controls.Count);
            Assert.False(Control<Button>("btnAddParameters").Enabled);
        }

        [Fact]
        public void Execute_lists_the_service_and_its_complex_type_or_reports_an_error()
        {
            Execute(stub.Url);
            // Measure, the service's complex type, is listed after the service itself.
            Assert.Equal(new[] { "Sample", "Measure" }, Control<ListBox>("lstServices").Items.Cast<string>());

            Func<Form> box = Answer(form => Press(form, "OK"));
            // An empty URL gives a message box, which box() returns, and leaves the services list
            // empty.
            Execute("");
            Assert.NotNull(box());
            Assert.Empty(Control<ListBox>("lstServices").Items);
        }

        [Fact]
        public void Double_click_lists_a_services_methods_and_a_types_properties()
        {
            Execute(stub.Url);
            DoubleClick("lstServices", "Sample");
            Assert.Equal("Sample", Control<TextBox>("txtWebServiceName").Text);
            // Only the first four methods are compared, so entries after them don't affect the
            // test.
            Assert.Equal(new[] { "Add", "Reverse", "Half", "Describe" },
                Control<ListBox>("lstWebMethods").Items.Cast<string>().Take(4));

            DoubleClick("lstServices", "Measure");
            Assert.Equal(new[] { "Text", "Length" }, Control<ListBox>("lstProperties").Items.Cast<string>());
        }

        [Fact]
        public void Double_clicking_a_method_selects_it()
        {
            SelectMethod("Half");
            Assert.Equal("Half", Control<TextBox>("txtSelectedMethod").Text);
            Assert.Equal("Double", Control<TextBox>("txtReturns").Text);
            Assert.True(Control<Button>("btnAddParameters").Enabled);
        }

        [Fact]
        public void Add_parameters_turns_the_typed_text_into_values_of_the_parameters_types()
        {
            SelectMethod("Add");
            Answer(form => Press(form, "OK"));
            Execute("");
            Func<Form> box = Answer(form => Press(form, "OK"));
            // With the services emptied by the failed load above, Add Parameters shows a message
            // box titled "Test Web Service" instead of the dialog.
            Control<Button>("btnAddParameters").PerformClick();
            Assert.Equal("Test Web Service", box().Text);

            // Selecting another type without double-clicking it keeps the method's own parameters,
            // and text that does not parse is reported with the dialog left open to correct it.
            SelectMethod("Add");
            Control<ListBox>("lstServices").SelectedItem = "Measure";
            string[] labels = null;
            Func<Form> warning = null;
            Answer(form =>
            {
                labels = form.Controls.OfType<Label>().Select(l => l.Text).ToArray();
                // Armed inside the dialog's handler, because the warning opens on top of
                // frmParameters when Submit meets the text "x".
                warning = Answer(message => Press(message, "OK"));
                form.Controls["txtParam0Value"].Text = "x";
                form.Controls["txtParam1Value"].Text = "40";
                Press(form, "Submit");
                form.Controls["txtParam0Value"].Text = "2";
                Press(form, "Submit");
            });
            Control<Button>("btnAddParameters").PerformClick();
            // Each label is the parameter name followed by ": ", here a and b of Add.
            Assert.Equal(new[] { "a: ", "b: " }, labels);
            Assert.Equal("Add Parameters", warning().Text);
            // The boxed values must be Int32 to compare equal, so "2" and "40" were parsed as
            // Add's int parameters.
            Assert.Equal(new object[] { 2, 40 }, Get<object[]>(main, "objParameters"));

            SelectMethod("Half");
            AddParameters("5");
            // 5.0 compares equal only as a double, so "5" was parsed as Half's Double parameter,
            // not as an int.
            Assert.Equal(new object[] { 5.0 }, Get<object[]>(main, "objParameters"));
        }

        [Fact]
        public void Call_shows_a_simple_result_a_complex_one_by_property_or_the_error()
        {
            Assert.Equal("42", Call("Add", "2", "40"));
            // The XML link stays hidden for a simple result such as 42.
            Assert.False(Control<LinkLabel>("lnLblXML").Visible);

            string result = Call("Describe", "hello");
            // Each property of a complex result is shown as its name, three tabs, a colon, two
            // spaces and the value; "hello" gives Length 5.
            Assert.Contains("Text\t\t\t:  hello", result);
            Assert.Contains("Length\t\t\t:  5", result);
            Assert.True(Control<LinkLabel>("lnLblXML").Visible);

            SelectMethod("Add");
            // Cancelling frmParameters means btnCall reports an error in a message box and leaves
            // the result box empty.
            Answer(form => Press(form, "Cancel"));
            Control<Button>("btnAddParameters").PerformClick();
            Func<Form> box = Answer(form => Press(form, "OK"));
            Control<Button>("btnCall").PerformClick();
            Assert.NotNull(box());
            Assert.Equal("", Control<TextBox>("txtFinalResult").Text);
        }

        [Fact]
        public void Maximised_view_shows_the_same_result()
        {
            Call("Reverse", "hello");
            string shown = null;
            Answer(form => { shown = ((frmMaximizeResult)form).txtFinalResult.Text; form.Close(); });
            // LinkClicked has no public trigger, so OnLinkClicked is raised for the label's first
            // link.
            Raise(Control<LinkLabel>("lnlblViewMaximised"), "OnLinkClicked",
                new LinkLabelLinkClickedEventArgs(Control<LinkLabel>("lnlblViewMaximised").Links[0]));
            // Reverse of "hello" is "olleh", so the maximised view shows the same text as the main
            // window.
            Assert.Equal("olleh", shown);
        }

        [Fact]
        public void View_as_xml_writes_the_result_to_a_free_temp_file_and_deletes_it()
        {
            Call("Describe", "<b>hi</b>");
            string folder = Path.GetDirectoryName(typeof(frmMain).Assembly.Location);
            string taken = Path.Combine(folder, "temp_ws_xmldata.xml");
            // The default file name is taken first, so the form must choose the next free one,
            // temp_ws_xmldata_1.xml, beside the assembly.
            File.WriteAllText(taken, "");
            string file = Path.Combine(folder, "temp_ws_xmldata_1.xml");
            string xml = null;
            // The outer answer presses Yes on the message box; the inner one, armed before that
            // press, reads the file while the XML view is open and then closes the view.
            Answer(box => { Answer(view => { xml = File.ReadAllText(file); view.Close(); }); Press(box, "Yes"); });
            try
            {
                Raise(Control<LinkLabel>("lnLblXML"), "OnLinkClicked",
                    new LinkLabelLinkClickedEventArgs(Control<LinkLabel>("lnLblXML").Links[0]));
            }
            finally
            {
                // The placeholder file is removed even when the click throws.
                File.Delete(taken);
            }
            Assert.Contains("\"><b>hi</b></Text>", xml);
            // 9 is the character count of "<b>hi</b>".
            Assert.Contains("\">9</Length>", xml);
            // Closing the view leaves no temp file behind, the form having deleted it.
            Assert.False(File.Exists(file));
        }

        [Fact]
        public void Cancel_closes_the_main_window()
        {
            Control<Button>("btnCancel").PerformClick();
            // Closing a form shown without ShowDialog disposes it, so IsDisposed proves that
            // btnCancel closed the window.
            Assert.True(main.IsDisposed);
        }
    }
}
