/*
 * Reuses HistoryDisplayForm for SPECIFIED_DATA_TABLE and keeps one live window: Instance builds a
 * new form when none was made yet or the last one was disposed, and otherwise returns the same
 * one.
 */
namespace WedgeShots
{
    /// <summary>
    /// HistoryDisplayForm over SPECIFIED_DATA_TABLE, whose records carry pictures but no data.
    /// </summary>
    public class SpecifiedDisplayForm : HistoryDisplayForm
    {
        private static SpecifiedDisplayForm _instance;

        #region Instance
        public static new SpecifiedDisplayForm Instance
        {
            get
            {
                if (_instance == null || _instance.IsDisposed)
                {
                    _instance = new SpecifiedDisplayForm();
                }

                return _instance;
            }
        }
        #endregion Instance

        public SpecifiedDisplayForm() : base("SPECIFIED_DATA_TABLE", "指定時刻撮影履歴表示", false)
        {
        }
    }
}
