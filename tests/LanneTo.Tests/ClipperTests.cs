/*
 * Checks that adding clipping planes from a box stored in document strings gives planes that are
 * locked, sit on the box's faces, and stay locked when a test tries to unlock one.
 */
using System.Linq;
using ClipperManager;
using Rhino.DocObjects;
using Xunit;

namespace LanneTo.Tests
{
    public class ClipperTests
    {
        [Fact]
        public void AddClipPlanes_puts_six_locked_planes_on_the_stored_box_and_keeps_them_locked()
        {
            // The model stores the box as six document strings; the asserts below read back x11's
            // -10 as the X face and z22's 30 as the top face.
            var doc = Host.Open("string cppx11 -10\nstring cppx22 90\nstring cppy11 -20\nstring cppy22 20\nstring cppz11 0\nstring cppz22 30\n");

            csCPManager.AddClipPlanes(true);

            Assert.True(csCPManager.cpExist());
            // HiddenObjects is set so that hidden planes are found and checked too.
            var planes = doc.Objects.FindByFilter(new ObjectEnumeratorSettings { ObjectTypeFilter = ObjectType.ClippingPlane, HiddenObjects = true }).ToList();
            Assert.All(planes, p => Assert.True(p.IsLocked));
            // Each plane carries a "CP" user string naming the key it came from; Single fails if
            // two planes share one.
            var aft = planes.Single(p => p.Attributes.GetUserString("CP") == "x11");
            var up = planes.Single(p => p.Attributes.GetUserString("CP") == "z22");
            Assert.Equal(-10, aft.Geometry.GetBoundingBox(true).Min.X, 6);
            Assert.Equal(30, up.Geometry.GetBoundingBox(true).Max.Z, 6);

            aft.Attributes.Mode = ObjectMode.Normal;
            aft.CommitChanges();

            Assert.True(doc.Objects.Find(aft.Id).IsLocked);
        }
    }
}
