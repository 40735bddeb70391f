/*
 * Runs three naming and selection commands by script on small text models and checks object names
 * and the selection they leave.
 */
using System.Linq;
using Rhino;
using Xunit;

namespace LanneTo.Tests
{
    public class CommandTests
    {
        [Fact]
        public void LayerToName_names_each_object_after_its_own_layer()
        {
            // The line already has the name "old", so the assert shows that the command replaces
            // an existing name rather than skipping it.
            var doc = Host.Open("layer Hull\nlayer Deck\nline 0,0,0 10,0,0 layer=Hull name=old\npoint 1,2,3 layer=Deck\n");

            RhinoApp.RunScript("ndLayerToName", false);

            // Pairs are compared in document order as name@layer, so each object must carry its
            // own layer's name.
            var names = doc.Objects.Select(o => o.Name + "@" + doc.Layers[o.Attributes.LayerIndex].Name).ToList();
            Assert.Equal(new[] { "Hull@Hull", "Deck@Deck" }, names);
        }

        [Fact]
        public void SetStiffenerNames_names_stiffeners_from_layer_profile_and_skips_others()
        {
            // Only the first line has a StiffenerID; the layer name "FB 10x120" is the profile the
            // expected name is built from.
            var doc = Host.Open("layer \"FB 10x120\"\nline 0,0,0 9,0,0 layer=\"FB 10x120\" user:StiffenerID=17 name=s\nline 0,1,0 9,1,0 layer=\"FB 10x120\" name=plain\n");
            // With "ProfileAndID" the expected result swaps the profile's sizes and joins them
            // with a hyphen, then adds "_" and the ID: "FB 10x120" with ID 17 gives
            // "FB-120x10_17".
            Properties.Settings.Default.getPartSectionsStiffenerNameFormat = "ProfileAndID";

            RhinoApp.RunScript("ndSetStiffenerNames all Enter", false);

            var stiffener = doc.Objects.Single(o => o.Attributes.GetUserString("StiffenerID") == "17");
            Assert.Equal("FB-120x10_17", stiffener.Name);
            Assert.Equal("FB-120x10_17", stiffener.Attributes.GetUserString("NDPartName"));
            // The object without a StiffenerID must keep its old name "plain".
            Assert.Equal("plain", doc.Objects.Single(o => o.Attributes.GetUserString("StiffenerID") == null).Name);
        }

        [Fact]
        public void SelByClipboard_selects_the_objects_whose_key_value_was_copied()
        {
            var doc = Host.Open("point 0,0,0 user:PartID=P1\npoint 1,0,0 user:PartID=P2\npoint 2,0,0 user:PartID=P3\npoint 3,0,0 user:Other=P1\n");
            // Values are split on tabs and line breaks. P1 and P3 match PartID values and P9
            // matches none. The point whose "Other" key holds P1 must not be picked, because only
            // the named key is searched.
            System.Windows.Forms.Clipboard.SetText("P1\tP3\r\nP9");

            RhinoApp.RunScript("ndSelByClipboard PartID", false);

            // Values are ordered because selection order is not part of what is checked.
            var picked = doc.Objects.GetSelectedObjects(false, false).Select(o => o.Attributes.GetUserString("PartID")).OrderBy(v => v);
            Assert.Equal(new[] { "P1", "P3" }, picked);
        }
    }
}
