/*
 * Carries the single IDocumentUI given at construction to document registry event handlers;
 * Document only reads it back and has no setter.
 */
using System;

namespace SyveTia.Publish.UserInterface
{
   public class DocumentRegistryEventArgs : EventArgs
   {
      public IDocumentUI Document
      {
         get
         {
            return m_Document;
         }
      }

      public DocumentRegistryEventArgs(IDocumentUI document)
      {
         m_Document = document;
      }

      #region private
      IDocumentUI m_Document;
      #endregion
   }
}
