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
               // A missing key returns null, which looks the same as a key stored with a null
               // value.
               if(hmContext.ContainsKey(strKey))
                    return hmContext[strKey];
               return null;
          }

          public void SetAttribute(string strKey, object objVal)
          {
               // Hashtable.Add throws ArgumentException if strKey is already present, so each key
               // can be set only once; a null key also throws.
               hmContext.Add(strKey, objVal);
          }

          #endregion

     }
}
