/*
 * Receivers of text diagnostics take each one through the Submit method.
 */
namespace Nature.Text {
    public interface ITextInfoEventListener {
        #region Methods
        void Submit(TextInfoEventArgs args);
        #endregion
    }
}
