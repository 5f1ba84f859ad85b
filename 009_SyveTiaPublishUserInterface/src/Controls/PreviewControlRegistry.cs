/*
 * Tracks the preview controls that a document registry reports and keeps one shared style designer
 * pointed at whichever preview is active. Registry add and remove events drive registration, and
 * registration hooks each control's activation, deactivation and context-change events. Activating
 * a preview makes it current and loads its document configuration and element rule pairs into the
 * designer. Deactivating the current preview clears the designer and disables it. The last rule
 * pair of a context also sets the designer's rule type and is announced through PreviewTwitched.
 */
#region Using directives

using System;
using System.Collections.Generic;

using SyveTia.Common.Exceptions;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.Core.Project.Documents;
using SyveTia.Publish.UserInterface.WebBrowser;
using SyveTia.Common;

#endregion

namespace SyveTia.Publish.UserInterface.Controls
{
 
    public sealed class PreviewControlRegistry
    {
        /// <summary>
        /// Registered previews; RegisterPreview rejects a control that is already in the list.
        /// </summary>
        List<PreviewControl> mControls;

        DocumentStyleDesigner mDocumentDesigner;
        /// <summary>
        /// The preview whose context the designer shows, or null when none is active.
        /// </summary>
        IDocumentUI mCurrentDocument;

        private PreviewContextChangedEventHandler mPreviewTwitched;

        public int Count
        {
            get { return mControls.Count; }
        }

        /// <summary>
        /// Raised only from Preview_ContextChanged, and only when the current preview has at least
        /// one element.
        /// </summary>
        public event PreviewContextChangedEventHandler PreviewTwitched
        {
            add { mPreviewTwitched += value; }
            remove { mPreviewTwitched -= value; }
        }

        /// <summary>
        /// True as soon as any registered control reports Generating; an empty registry yields
        /// false.
        /// </summary>
        public bool GenerationInProgress
        {
            get
            {
                bool bRet = false;

                foreach (PreviewControl control in mControls)
                {
                    if (control.Generating)
                    {
                        bRet = true;
                        break;
                    }
                }

                return bRet;
            }
        }

        /// <summary>
        /// Only documents that are PreviewControl instances are tracked; the handlers below ignore
        /// the rest.
        /// </summary>
        public PreviewControlRegistry(DocumentStyleDesigner designer, DocumentRegistry documentRegistry)
        {
            mControls = new List<PreviewControl>();
            mDocumentDesigner = designer;

            documentRegistry.DocumentAdded += new DocumentRegistryEventHandler(DocumentAdded);
            documentRegistry.DocumentRemoved += new DocumentRegistryEventHandler(DocumentRemoved);
        }

        void DocumentAdded(DocumentRegistryEventArgs args)
        {
            var previewControl = args.Document as PreviewControl;
            if(previewControl != null)
                RegisterPreview(previewControl);
        }

        void DocumentRemoved(DocumentRegistryEventArgs args)
        {
            var previewControl = args.Document as PreviewControl;
            if(previewControl != null)
                UnregisterPreview(previewControl);
        }

        void RegisterPreview(PreviewControl control)
        {
            if (control == null)
                throw new ArgumentNullException("control", "PreviewControl can not be null");

            // Adding the same control twice throws instead of subscribing its handlers a second
            // time.
            if (mControls.Contains(control))
                throw new KeyExistsException("PreviewDocument");

            mControls.Add(control);

            control.Activated += new EventHandler(PreviewActivated);
            control.Deactivate += new EventHandler(PreviewDeactivated);
            control.ContextChanged += new EventHandler(Preview_ContextChanged);
        }

        void UnregisterPreview(PreviewControl control)
        {
            // Drops the current reference first so the designer logic never matches a preview that
            // has been unregistered.
            if (control.Equals(mCurrentDocument))
                mCurrentDocument = null;

            // Unsubscribing with new delegate instances works because delegates compare equal by
            // target and method.
            control.Activated -= new EventHandler(PreviewActivated);
            control.Deactivate -= new EventHandler(PreviewDeactivated);
            control.ContextChanged -= new EventHandler(Preview_ContextChanged);

            // A control whose PreviewDocument is null is unhooked but stays in the list and in
            // Count.
            if (control.PreviewDocument != null)
                mControls.Remove(control);
        }

        public void CloseAll()
        {
            // Iterating a copy keeps the loop valid if disposing a control changes mControls, for
            // example through an unregister.
            PreviewControl[] controls = new PreviewControl[mControls.Count];
            mControls.CopyTo(controls, 0);

            foreach(PreviewControl control in controls)
            {
                // Controls still generating are skipped and stay open.
                if (!control.Generating)
                    control.Dispose();
            }
        }

        void PreviewActivated(object sender, EventArgs e)
        {
            PreviewControl doc = sender as PreviewControl;

            // Re-activating the current preview does nothing; a new one becomes current and
            // immediately loads its context into the designer.
            if (doc != null && !object.Equals(mCurrentDocument, doc))
            {
                mCurrentDocument = doc;
                Preview_ContextChanged(doc, EventArgs.Empty);
            }
        }

        void PreviewDeactivated(object sender, EventArgs e)
        {
            PreviewControl doc = sender as PreviewControl;
            // If preview B activates before preview A deactivates, A is no longer current here, so
            // B's designer state is left intact.
            if (doc != null && object.Equals(mCurrentDocument, doc))
            {
                mCurrentDocument = null;
                mDocumentDesigner.TargetDocConfiguration = null;
                mDocumentDesigner.Context = null;
                mDocumentDesigner.Enabled = false;
            }
        }

        void Preview_ContextChanged(object sender, EventArgs e)
        {
            PreviewControl control = sender as PreviewControl;

            // Context changes from previews that are not current are ignored.
            if(control != null && control.Equals(mCurrentDocument))
            {
                Document doc = control.PreviewDocument.Document;
                TargetManager targetManager = doc.Project.TargetManager;
                FormatTarget target = SyveTiaContainerApplication.GetService<FormatTarget>();

                DocumentConfiguration configuration = null;

                // Without a FormatTarget service the designer receives a null configuration;
                // otherwise a missing configuration for this DocumentID is created and stored so
                // later lookups find it.
                if(target != null)
                {
                    configuration = target.DocumentConfigurations[doc.DocumentID];
                    if (configuration == null)
                    {
                        configuration = new DocumentConfiguration(doc, target.Configuration);
                        target.DocumentConfigurations.Add(configuration);
                    }
                }

                    

                HTMLElement[] elements = control.ElementList;
                // One pair per element in ElementList order; three elements give pairs[0] to
                // pairs[2], and pairs[2] drives the event and the rule type.
                RuleIDTypePair[] pairs = new RuleIDTypePair[elements.Length];
                for(int i = 0; i < elements.Length; i++)
                {
                    HTMLElement element = elements[i];
                    pairs[i] = new RuleIDTypePair(element.ID, element.Style, element.Type);

                }


                mDocumentDesigner.TargetDocConfiguration = configuration;
                mDocumentDesigner.Context = pairs;

                // With no elements the designer gets an empty context, keeps its previous rule
                // type, and no event is raised.
                if(pairs.Length > 0)
                {
                    if (mPreviewTwitched != null)
                        mPreviewTwitched(new PreviewContextChangedEventArgs(pairs[pairs.Length-1]));
                    mDocumentDesigner.RuleType = pairs[pairs.Length - 1].RuleType;
                }
            }
        }
    }

    /// <summary>
    /// Carries the rule pair of the last element in the current preview's element list.
    /// </summary>
    public class PreviewContextChangedEventArgs
    {
        RuleIDTypePair mRulePair;
        public RuleIDTypePair RulePair
        {
            get { return mRulePair; }
        }

        public PreviewContextChangedEventArgs(RuleIDTypePair pair)
        {
            mRulePair = pair;
        }
    }
}
