/*
 * An attribute that carries an optional map name; the parameterless constructor leaves MapName
 * null.
 */
using System.Drawing.Design;
using System;
using System.Windows.Forms;


namespace C1.Win.CalviNix

{
    class MapAttribute : Attribute

    {
        internal MapAttribute()

        {
        }

         internal MapAttribute(string map)

        {
             MapName=map;
        }
        
public string MapName { get; internal set; }
    }


}
