namespace galnoVo.Framework.UI {
    /// <summary>
    /// The two documents the policy page shows.
    /// </summary>
    public enum PolicyMode {
        Policy_Privacy,
        User_Aggreement
    }
}
