namespace Mode {
    /// <summary>
    /// The kind of page an episode id led to.
    /// </summary>
    public class CheckResult {
        public enum CheckType {
            Pass,
            _18
        }
    }
}
