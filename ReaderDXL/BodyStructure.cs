/*
 * Plain record: a sequence number and three strings for one body entry.
 */
namespace ReaderDXL
{
    public class BodyStructure
    {
        public int      BodySequence;
        public string   NodeType;
        public string   BodyType;
        public string   BodyValue;
        /// <summary>
        /// Leaves the strings null.
        /// </summary>
        public BodyStructure()
        {
            BodySequence = 0;
        }
    }
}
