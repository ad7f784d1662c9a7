/*
 * Per-font record holding a path, family names keyed by string, lists of styles and face names,
 * and an unsigned hash.
 */
using System.Collections.Generic;

public struct SystemWindowsFontDetailsString
{
    public string path;
    public  Dictionary<string, string> familyNames;

    
    public List<string> styles;
    public List<string> faceNames;
  
    
    public uint hash;

  
}
