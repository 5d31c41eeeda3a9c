/*
 * Carries download or upload progress as two byte counts, a derived percentage and a cancel flag.
 */
namespace TalraDor
{
    /// <summary>
    /// Klasse bei Änderungen bei Downloads/Uploads.
    /// </summary>
    public class CsDataTransferProgressChangedEventArgs
    {
        public long BytesToTransfer { get; set; }

        public long BytesTransfered { get; set; }

        /// <summary>
        /// Returns 0 when either count is 0 and 100 once the transferred count reaches the total;
        /// otherwise it returns the ratio rounded to two decimals, so 1 of 3 bytes gives 33.33.
        /// </summary>
        public float PercentTransfered
        {
            get
            {
                if(this.BytesTransfered == 0 || this.BytesToTransfer == 0)
                {
                    return 0; // Vermeidung von Datentypfehlern.
                }
                if(this.BytesTransfered >= this.BytesToTransfer)
                {
                    return 100;
                }
                return (float)System.Math.Round(((double)this.BytesTransfered / (double)this.BytesToTransfer) * 100, 2);
            }
        }

        public bool Canceled { get; set; }
    }
}
