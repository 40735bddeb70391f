/*
 * Describes a run of frames by start and end frame number, spacing and step.
 */
namespace LanneTo.Logic.Objects
{
    internal class csFrameSequence
    {
        internal bool isValid { get; set; }
        internal double startFrameNumber { get; set; }
        internal double endFrameNumber { get; set; }
        internal double spacing { get; set; }

        internal double Step { get; set; }

        /// <summary>
        /// A new sequence is invalid; isValid stays false until it is set explicitly.
        /// </summary>
        public csFrameSequence()
        {
            isValid = false;
        }
    }

}
