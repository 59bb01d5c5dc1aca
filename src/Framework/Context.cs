/*
 * Holds named objects in one hashtable; values written by SetAttribute under a string key are read
 * back by GetAttribute.
 */
namespace Alteno.Framework
{
     public class Context
     {

          #region members

          System.Collections.Hashtable hmContext = new System.Collections.Hashtable();

          #endregion

          #region constructors

          public Context()
          {
          }

          #endregion

          #region public

          public object GetAttribute(string strKey)
          {
               // An absent key and a key stored with a null value both return null, so callers
               // cannot tell them apart.
               if(hmContext.ContainsKey(strKey))
                    return hmContext[strKey];
               return null;
          }

          public void SetAttribute(string strKey, object objVal)
          {
               // Setting a key that is already present replaces its value; a null key throws.
               hmContext[strKey] = objVal;
          }

          #endregion

     }
}
