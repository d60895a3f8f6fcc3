using System;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WebServiceCall.Tests
{
    /// <summary>
    /// Each job done as a user would, on frmMain as Program creates it, by raising the controls'
    /// own events.
    /// </summary>
    public class frmMainTests : IDisposable
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        readonly frmMain main = new frmMain();

        public frmMainTests()
        {
            main.Show();
        }

        public void Dispose()
        {
            main.Dispose();
        }

        static T Get<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, Any).GetValue(owner);
        }

        T Control<T>(string name) where T : Control
        {
            return Get<T>(main, name);
        }

        [Fact]
        public void Start_shows_the_main_window_with_its_icon_and_controls()
        {
            Assert.Equal("Call Any Web Service to test Instantly using Soap 1.2 protocol", main.Text);
            Assert.NotSame(new Form().Icon, main.Icon);
            Assert.Equal(22, main.Controls.Count);
            Assert.False(Control<Button>("txtAddParameters").Enabled);
        }
    }
}
