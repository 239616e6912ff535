/*
 * Checks the objects that the property grid edits for a key or a value, without building a window.
 * Each test sets properties that must reach the engine, changes the engine directly, which must be
 * read back, and counts PropertyChanged events. Refused changes must show a message box and leave
 * the engine as it was; Page.WithDialogs collects that message and closes the box.
 */
using System.ComponentModel;
using BxPackerApi;
using Xunit;

namespace BelviRio.Tests
{
    public class PropertiesTests
    {
        [Fact]
        public void KeyPropertiesShowTheKeyAndRefuseRenamingAPredefinedKey()
        {
            BxRegistry Registry = new BxRegistry();
            IBxRegKey Key = Registry.RootKeys[1].CreateKey("a").CreateKey("b");
            RegKeyProperties Properties = new RegKeyProperties(Key);
            // Four changes follow, one of them made in the engine: rename, Embedded, external
            // through put_IsVirtual and VirtuallyDeleted, and four events are expected in total.
            int Changes = 0;
            Properties.PropertyChanged += (sender, e) => Changes++;

            Assert.Equal("HKEY_CURRENT_USER\\a\\b", Properties.FullPath);
            Properties.Name = "c";
            Assert.Equal("c", Key.Name);
            Properties.RegKeyType = RegKeyType.Embedded;
            Assert.True(Key.IsVirtual);
            // This change is made in the engine, not through Properties, yet it must still be read
            // back and counted.
            Key.put_IsVirtual(false);
            Assert.Equal(RegKeyType.External, Properties.RegKeyType);
            Properties.VirtuallyDeleted = true;
            Assert.True(Key.IsVirtuallyDeleted);
            Assert.Equal(4, Changes);

            // RootKeys[0] is HKEY_CLASSES_ROOT, a predefined key, so a rename is refused and its
            // name stays the same.
            RegKeyProperties Root = new RegKeyProperties(Registry.RootKeys[0]);
            Assert.Equal(new[] { "Can't change name of predefined key." }, Page.WithDialogs(() => Root.Name = "x", Page.Close));
            Assert.Equal("HKEY_CLASSES_ROOT", Root.Name);
        }

        [Fact]
        public void ValuePropertiesRefuseExternalUnderAnEmbeddedKey()
        {
            IBxRegKey Key = new BxRegistry().RootKeys[1].CreateKey("a");
            IBxRegValue Value = Key.CreateValue("v", BxEnumRegValueType.ebxREG_SZ, new byte[0]);
            RegValueProperties Properties = new RegValueProperties(Value);
            // Four changes are made through Properties next: rename, Embedded, External and
            // VirtuallyDeleted, and four events are expected.
            int Changes = 0;
            Properties.PropertyChanged += (sender, e) => Changes++;

            Properties.Name = "w";
            Properties.RegValueType = RegValueType.Embedded;
            Assert.True(Value.IsVirtual);
            Properties.RegValueType = RegValueType.External;
            Assert.Equal(RegValueType.External, Properties.RegValueType);
            Properties.VirtuallyDeleted = true;
            Assert.Equal(4, Changes);
            Assert.Equal("w", Value.Name);

            // Once the value is embedded again and its parent key is made virtual, switching the
            // value to External must be refused with a message, and the value stays virtual.
            Properties.RegValueType = RegValueType.Embedded;
            Key.put_IsVirtual(true);
            Assert.Equal(new[] { "Can't make external value because immediate parent is virtual (gray text by name)." },
                Page.WithDialogs(() => Properties.RegValueType = RegValueType.External, Page.Close));
            Assert.True(Value.IsVirtual);
        }
    }
}
