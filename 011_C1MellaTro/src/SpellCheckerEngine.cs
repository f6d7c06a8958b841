/*
 * Creates the package's spell checker from the LandeRoChecker base and fills its ignore list.
 */
using System;
using C1.Win.LandeRoChecker;

namespace C1.MellaTro
{
    /// <summary>
    /// Spell checker used by the package.
    /// </summary> 
    internal class SpellCheckerEngine: LandeRoChecker 
    {
        public SpellCheckerEngine()
            : base(
                "YOUR-LICENSE-KEY" )
        {
            // Adds 23 fixed tokens, split on commas, to the base IgnoreList.
            foreach( string s in "ico,pdf,htm,html,xhtml,mdb,ppt,png,emf,wmf,xls,xlsx,docx," +
                "aspx,xaml,wpf,sql,dll,tif,xsd,guid,typelib,javascript".Split( ',' ) )
                base.IgnoreList.Add( s );
        }
    }
}
