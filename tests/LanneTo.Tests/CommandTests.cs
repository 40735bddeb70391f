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
            var doc = Host.Open("layer Hull\nlayer Deck\nline 0,0,0 10,0,0 layer=Hull name=old\npoint 1,2,3 layer=Deck\n");

            RhinoApp.RunScript("ndLayerToName", false);

            var names = doc.Objects.Select(o => o.Name + "@" + doc.Layers[o.Attributes.LayerIndex].Name).ToList();
            Assert.Equal(new[] { "Hull@Hull", "Deck@Deck" }, names);
        }
    }
}
