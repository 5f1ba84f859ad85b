/*
 * Maps file extensions to ProjectWindowBehavior subclasses. Register copies each type's
 * ProjectWindowBehaviorAttribute extensions into an ExtensionBehaviorPair, and Find returns the
 * first registered type whose extensions match case-insensitively. The pair list is static, so it
 * is shared by every instance, not only by Instance. A pair holds just the Type, and
 * CreateBehavior builds a behavior only when asked.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using SyveTia.Common;
using SyveTia.Publish.UserInterface.Dialogs;

namespace SyveTia.Publish.UserInterface
{
   public sealed class ProjectWindowBehaviorRegistry : IEnumerable<ProjectWindowBehaviorRegistry.ExtensionBehaviorPair>
   {
      public static ProjectWindowBehaviorRegistry Instance
      {
         get
         {
            return Singleton<ProjectWindowBehaviorRegistry>.Instance;
         }
      }
      
      /// <summary>
      /// Throws for types that are not subclasses, including ProjectWindowBehavior itself, since
      /// IsSubclassOf is false for the same type. A subclass with no attribute is ignored without
      /// error, and registering a type twice adds a second pair.
      /// </summary>
      public void Register(Type behaviorType)
      {
         if (!behaviorType.IsSubclassOf(typeof(ProjectWindowBehavior)))
         {
            throw new ArgumentException("Specified type is not a subclass of ProjectWindowBehavior");
         }

         // Passing inherit true also collects attributes declared on base behavior classes.
         ProjectWindowBehaviorAttribute[] attributes = behaviorType.GetCustomAttributes(typeof(ProjectWindowBehaviorAttribute), true) as ProjectWindowBehaviorAttribute[];
         if (attributes.Length == 0)
         {
            return;
         }

         ExtensionBehaviorPair behavior = new ExtensionBehaviorPair(behaviorType);
         foreach (ProjectWindowBehaviorAttribute attribute in attributes)
         {
            behavior.Extensions.Add(attribute.Extension);
         }

         s_Behaviors.Add(behavior);
      }

      /// <summary>
      /// Registration order settles conflicts: if two types both list ".htm", the one registered
      /// first is returned. Null is returned when nothing matches.
      /// </summary>
      public Type Find(string extension)
      {
         BehaviorSearch searcher = new BehaviorSearch(extension, StringComparer.OrdinalIgnoreCase);

         foreach (ExtensionBehaviorPair behavior in s_Behaviors)
         {
            if (behavior.Extensions.FindIndex(searcher.Matches) >= 0)
            {
               return behavior.Type;
            }
         }

         return null;
      }

      public bool BehaviorExists(string extension)
      {
         return Find(extension) != null;
      }

      public IEnumerator<ExtensionBehaviorPair> GetEnumerator()
      {
         return s_Behaviors.GetEnumerator();
      }

      System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
      {
         return GetEnumerator();
      } 

      #region ExtensionBehaviorPair class
      /// <summary>
      /// Useful to obtain Type information about a
      /// behavior without instantiating it
      /// </summary>
      public class ExtensionBehaviorPair
      {
         public List<string> Extensions
         {
            get
            {
               return m_Extensions;
            }
         }
         public Type Type
         {
            get
            {
               return m_BehaviorType;
            }
         }

         /// <summary>
         /// Each call makes a new instance through the type's public parameterless constructor; a
         /// type without one makes Activator throw.
         /// </summary>
         public ProjectWindowBehavior CreateBehavior()
         {
            return Activator.CreateInstance(m_BehaviorType) as ProjectWindowBehavior;
         }

         public ExtensionBehaviorPair(Type behaviorType)
         {
            m_Extensions = new List<string>();            
            m_BehaviorType = behaviorType;
         }

         private List<string> m_Extensions;
         private Type m_BehaviorType;
      }
      #endregion

      #region BehaviorSearch class      
      private class BehaviorSearch
      {
         public BehaviorSearch(string extension, StringComparer comparer)
         {
            m_Extension = extension;
            m_Comparer = comparer;
         }

         public bool Matches(string extension)
         {
            return m_Comparer.Equals(extension, m_Extension);
         }

         private string m_Extension;
         private StringComparer m_Comparer;
      }
      #endregion      

      private static List<ExtensionBehaviorPair> s_Behaviors = new List<ExtensionBehaviorPair>(5);
   }
}
