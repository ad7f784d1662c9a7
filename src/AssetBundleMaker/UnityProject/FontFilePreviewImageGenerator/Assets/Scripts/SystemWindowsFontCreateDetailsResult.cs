/*
 * Groups an integer quit field with a list of failure strings and a list of
 * SystemWindowsFontDetailsString records.
 */
using SQLite4Unity3d;
using System.Collections.Generic;

public struct SystemWindowsFontCreateDetailsResult
{

    public int quit;
    public List<string> fails;
    public List<SystemWindowsFontDetailsString> items;
}
