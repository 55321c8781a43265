/*
 * Pairs two per-axis flags, and ContainedBy is true only when both are true.
 */
namespace VelbeTo
{
    /// <summary>
    /// Because this is a struct, each copy carries its own flags, so a change made through XOK or
    /// YOK on a copy does not reach the original.
    /// </summary>
    public struct CollisionResult
    {
        private bool xOK;
        private bool yOK;

        public CollisionResult(bool xOK, bool yOK)
        {
            this.xOK = xOK;
            this.yOK = yOK;
        }

        public bool XOK
        {
            get
            {
                return this.xOK;
            }
            set
            {
                this.xOK = value;
            }
        }

        public bool ContainedBy
        {
            get
            {
                return (this.XOK && this.YOK);
            }
        }

        public bool YOK
        {
            get
            {
                return this.yOK;
            }
            set
            {
                this.yOK = value;
            }
        }
    }
}
