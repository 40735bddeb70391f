/*
 * Declares an internal class whose only member is an empty constructor.
 */
using System.Windows.Forms;
using Rhino.DocObjects;

namespace ClipperManager
{
    internal class csAppConfig
    {
        public csAppConfig()
        {
        }
    }
}
