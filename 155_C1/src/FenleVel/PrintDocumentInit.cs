// In no part: C1PrintDocument's BeginInit and EndInit (ISupportInitialize, which 018's half implements by calling
// them; 018's TalleRen brackets a report's document setup with them), over 019's field _inInit.
namespace C1.FenleVel
{
    public partial class C1PrintDocument
    {
        /// <summary>Starts the document's initialization (a designer or a report setting its properties).</summary>
        public void BeginInit()
        {
            _inInit = true;
        }

        /// <summary>Ends the initialization BeginInit started.</summary>
        public void EndInit()
        {
            _inInit = false;
        }

        /// <summary>Whether the document is between BeginInit and EndInit.</summary>
        internal bool IsInitializing
        {
            get { return _inInit; }
        }
    }
}
