// configuration options that need to be restored on exit
// default settings are as we want them

namespace SyveTia.Tools
{
    /// <summary>
    /// Holds one Word alert level and ten Word Options flags as plain fields. The field
    /// initializers give the values that Apply pushes to Word when Record has not been called:
    /// alerts set to wdAlertsNone and every flag false.
    /// </summary>
    class WordApplicationOptions
    {
        // application settings
        private Microsoft.Office.Interop.Word.WdAlertLevel mDisplayAlerts =
            Microsoft.Office.Interop.Word.WdAlertLevel.wdAlertsNone;
        /// <summary>
        /// Setting this property, or any of the flag properties below, changes only the stored
        /// field. Word itself is untouched until Apply copies the field across.
        /// </summary>
        public Microsoft.Office.Interop.Word.WdAlertLevel DisplayAlerts
        {
            get { return mDisplayAlerts; }
            set { mDisplayAlerts = value; }
        }

        // options settings
        private bool mBackgroundSave = false;
        /// <summary>
        /// The ten bool properties follow the same pattern. Each field is overwritten by Record
        /// from Word's current value and written back to Word by Apply.
        /// </summary>
        public bool BackgroundSave
        {
            get { return mBackgroundSave; }
            set { mBackgroundSave = value; }
        }

        private bool mPagination = false;
        public bool Pagination
        {
            get { return mPagination; }
            set { mPagination = value; }
        }

        private bool mCheckGrammarAsYouType = false;
        public bool CheckGrammarAsYouType
        {
            get { return mCheckGrammarAsYouType; }
            set { mCheckGrammarAsYouType = value; }
        }

        private bool mCheckGrammarWithSpelling = false;
        public bool CheckGrammarWithSpelling
        {
            get { return mCheckGrammarWithSpelling; }
            set { mCheckGrammarWithSpelling = value; }
        }

        private bool mCheckSpellingAsYouType = false;
        public bool CheckSpellingAsYouType
        {
            get { return mCheckSpellingAsYouType; }
            set { mCheckSpellingAsYouType = value; }
        }

        private bool mSuggestSpellingCorrections = false;
        public bool SuggestSpellingCorrections
        {
            get { return mSuggestSpellingCorrections; }
            set { mSuggestSpellingCorrections = value; }
        }

        private bool mPrintBackground = false;
        public bool PrintBackground
        {
            get { return mPrintBackground; }
            set { mPrintBackground = value; }
        }

        private bool mUpdateFieldsAtPrint = false;
        public bool UpdateFieldsAtPrint
        {
            get { return mUpdateFieldsAtPrint; }
            set { mUpdateFieldsAtPrint = value; }
        }

        private bool mUpdateLinksAtOpen = false;
        public bool UpdateLinksAtOpen
        {
            get { return mUpdateLinksAtOpen; }
            set { mUpdateLinksAtOpen = value; }
        }

        private bool mUpdateLinksAtPrint = false;
        public bool UpdateLinksAtPrint
        {
            get { return mUpdateLinksAtPrint; }
            set { mUpdateLinksAtPrint = value; }
        }

        // methods
        public WordApplicationOptions()
        {
        }

        /// <summary>
        /// Reads the alert level and the ten flags from the running Word instance into the fields,
        /// in the order listed. A later Apply call can then put those values back after Word has
        /// been changed.
        /// </summary>
        public void Record(WordApplication wordApplication)
        {
            // One try covers every read, so a failure stops the reads that come after it and
            // leaves a partial snapshot. For example, if reading Pagination throws, mDisplayAlerts
            // and mBackgroundSave already hold Word's values. The eight flags after it keep
            // whatever they held before, which is false if nothing else set them.
            try
            {
                // Application
                mDisplayAlerts
                    = wordApplication.Application.DisplayAlerts;

                // Options
                mBackgroundSave
                    = wordApplication.Application.Options.BackgroundSave;

                // Reached only if both reads above succeeded. Any exception from here to the end
                // is swallowed by the empty catch, and the caller is given no sign of it.
                mPagination
                    = wordApplication.Application.Options.Pagination;

                mCheckGrammarAsYouType
                    = wordApplication.Application.Options.CheckGrammarAsYouType;

                mCheckGrammarWithSpelling
                    = wordApplication.Application.Options.CheckGrammarWithSpelling;

                mCheckSpellingAsYouType
                    = wordApplication.Application.Options.CheckSpellingAsYouType;

                mSuggestSpellingCorrections
                    = wordApplication.Application.Options.SuggestSpellingCorrections;

                mPrintBackground
                    = wordApplication.Application.Options.PrintBackground;

                mUpdateFieldsAtPrint
                    = wordApplication.Application.Options.UpdateFieldsAtPrint;

                mUpdateLinksAtOpen
                    = wordApplication.Application.Options.UpdateLinksAtOpen;

                mUpdateLinksAtPrint
                    = wordApplication.Application.Options.UpdateLinksAtPrint;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Writes each stored value into Word. Unlike Record, every setting has its own try/catch,
        /// so one setting that fails to read or write does not stop the settings after it from
        /// being applied.
        /// </summary>
        public void Apply(WordApplication wordApplication)
        {
            // Each block reads Word's current value first and assigns only when it differs. A
            // setting that already matches is never written.
            try
            {
                // Application level
                if (wordApplication.Application.DisplayAlerts
                    != mDisplayAlerts)
                {
                    // This assignment runs only when Word's alert level differs from
                    // mDisplayAlerts. If the comparison read above throws, the write is skipped
                    // and the catch ignores the error.
                    wordApplication.Application.DisplayAlerts
                        = mDisplayAlerts;
                }
            }
            catch
            {
            }
            // Options
            try
            {
                // From here on, the blocks use the same compare-then-assign pattern against
                // Application.Options, one flag per block, in the same order Record reads them.
                if (wordApplication.Application.Options.BackgroundSave
                    != mBackgroundSave)
                {
                    wordApplication.Application.Options.BackgroundSave
                        = mBackgroundSave;
                }
            }
            catch
            {
            }

            try
            {
                if (wordApplication.Application.Options.Pagination
                    != mPagination)
                {
                    wordApplication.Application.Options.Pagination
                        = mPagination;
                }
            }
            catch
            {
            }

            try
            {
                if (wordApplication.Application.Options.CheckGrammarAsYouType
                    != mCheckGrammarAsYouType)
                {
                    wordApplication.Application.Options.CheckGrammarAsYouType
                        = mCheckGrammarAsYouType;
                }
            }
            catch
            {
            }

            try
            {
                if (wordApplication.Application.Options.CheckGrammarWithSpelling
                    != mCheckGrammarWithSpelling)
                {
                    wordApplication.Application.Options.CheckGrammarWithSpelling
                        = mCheckGrammarWithSpelling;
                }
            }
            catch
            {
            }

            try
            {
                if (wordApplication.Application.Options.CheckSpellingAsYouType
                    != mCheckSpellingAsYouType)
                {
                    wordApplication.Application.Options.CheckSpellingAsYouType
                        = mCheckSpellingAsYouType;
                }
            }
            catch
            {
            }

            try
            {
                // Like the other blocks, a failure here affects only SuggestSpellingCorrections.
                // PrintBackground and the update flags below are still attempted.
                if (wordApplication.Application.Options.SuggestSpellingCorrections
                    != mSuggestSpellingCorrections)
                {
                    wordApplication.Application.Options.SuggestSpellingCorrections
                        = mSuggestSpellingCorrections;
                }
            }
            catch
            {
            }

            try
            {
                if (wordApplication.Application.Options.PrintBackground
                    != mPrintBackground)
                {
                    wordApplication.Application.Options.PrintBackground
                        = mPrintBackground;
                }
            }
            catch
            {
            }

            try
            {
                if (wordApplication.Application.Options.UpdateFieldsAtPrint
                    != mUpdateFieldsAtPrint)
                {
                    wordApplication.Application.Options.UpdateFieldsAtPrint
                        = mUpdateFieldsAtPrint;
                }
            }
            catch
            {
            }

            try
            {
                if (wordApplication.Application.Options.UpdateLinksAtOpen
                    != mUpdateLinksAtOpen)
                {
                    wordApplication.Application.Options.UpdateLinksAtOpen
                        = mUpdateLinksAtOpen;
                }
            }
            catch
            {
            }

            try
            {
                // This is the last setting. Once this block ends, Apply returns without reporting
                // which settings, if any, failed to read or write.
                if (wordApplication.Application.Options.UpdateLinksAtPrint
                    != mUpdateLinksAtPrint)
                {
                    // This assigns only when the stored flag and Word's current flag differ. For
                    // example, a stored false against Word's true writes false, while false
                    // against false writes nothing.
                    wordApplication.Application.Options.UpdateLinksAtPrint
                        = mUpdateLinksAtPrint;
                }
            }
            catch
            {
            }
        }
    }
}
