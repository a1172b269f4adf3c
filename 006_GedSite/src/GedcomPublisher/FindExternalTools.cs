/*
 * Builds the lists of enabled external viewer and converter tools from two XML settings files,
 * reading the user file first and then the system file. It keeps only tools whose configured path
 * resolves to an existing file through FindExternalTool.Find. Each tool is a p element keyed
 * tools-viewer or tools-converter under a tools.tools p element, and its settings sit in child p
 * elements read by GetPropertyValue. Reset deletes the user file.
 */
using CalnoVia.Utility;
using CalnoVia.Xml;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace GedcomPublisher
{
    internal static class FindExternalTools
    {
        public static void Reset()
        {
            string filepath = GedPubToolsFilePreparer.GetUserFilePath();
            if ( File.Exists( filepath ) == true )
            {
                File.Delete( filepath );
            }
        }

        /// <summary>
        /// User entries come before system entries in the result, and duplicates across the two
        /// files are kept.
        /// </summary>
        public static List< ViewerTool > GetViewers()
        {
            List< ViewerTool > items = new List< ViewerTool >();
            AppendViewersFrom( GedPubToolsFilePreparer.GetFilePathAndInitialize(), items );
            AppendViewersFrom( GedPubToolsFilePreparer.GetSystemFilePath(), items );
            return items;
        }

        private static void AppendViewersFrom( string filepath, List< ViewerTool > items )
        {
            XmlDocument document = new XmlDocument();
            // Any failure, such as a missing file, malformed XML or an unknown tool.accepts value,
            // is logged and ends reading this file; tools added before the failure stay in the
            // list.
            try
            {
                document.Load( filepath );
                foreach ( XmlElement xeTool in document.DocumentElement!.SelectNodes( @"p[@k='tools.tools']/p[@k='tools-viewer']" ) )
                {
                    // Only the exact text 1 enables a tool; a missing setting counts as enabled,
                    // while 0 or true disables it.
                    if ( GetPropertyValue( xeTool, @"item.enabled", "1" ).Equals( "1" ) == true )
                    {
                        string toolpath = GetPropertyValue( xeTool, @"tool.path", @"" );
                        // tool.path may hold several ';'-separated candidates; an empty result
                        // means none exists, and the tool is left out.
                        toolpath = FindExternalTool.Find( toolpath );
                        if ( string.IsNullOrEmpty( toolpath ) == false )
                        {
                            string toolname = GetPropertyValue( xeTool, @"tool.name", @"" );
                            ExternalToolAccepts accepts = GetAccepts( GetPropertyValue( xeTool, @"tool.accepts", @"epub" ) );
                            string arguments = GetPropertyValue( xeTool, @"tools-viewer.arguments", @"{input-path}" );
                            items.Add( item: new ViewerTool( toolname, toolpath, accepts, arguments ) );
                        }
                    }
                }
            }
            catch ( Exception ex )
            {
                log.Error( "Error loading '{0}': {1}", filepath, ex.Message );
            }
        }

        public static List< ConverterTool > GetConverters()
        {
            List< ConverterTool > items = new List< ConverterTool >();
            AppendConvertersFrom( GedPubToolsFilePreparer.GetFilePathAndInitialize(), items );
            AppendConvertersFrom( GedPubToolsFilePreparer.GetSystemFilePath(), items );
            return items;
        }

        private static void AppendConvertersFrom( string filepath, List< ConverterTool > items )
        {
            XmlDocument document = new XmlDocument();
            try
            {
                document.Load( filepath );
                // Same walk as AppendViewersFrom, but over tools-converter entries and their
                // tools-converter.arguments setting.
                foreach ( XmlElement xeTool in document.DocumentElement!.SelectNodes( @"p[@k='tools.tools']/p[@k='tools-converter']" ) )
                {
                    if ( GetPropertyValue( xeTool, @"item.enabled", "1" ).Equals( "1" ) == true )
                    {
                        string toolpath = GetPropertyValue( xeTool, @"tool.path", @"" );
                        toolpath = FindExternalTool.Find( toolpath );
                        if ( string.IsNullOrEmpty( toolpath ) == false )
                        {
                            string toolname = GetPropertyValue( xeTool, @"tool.name", @"" );
                            ExternalToolAccepts accepts = GetAccepts( GetPropertyValue( xeTool, @"tool.accepts", @"epub" ) );
                            string arguments = GetPropertyValue( xeTool, @"tools-converter.arguments", @"{input-path}" );
                            items.Add( item: new ConverterTool( toolname, toolpath, accepts, arguments ) );
                        }
                    }
                }
            }
            catch ( Exception ex )
            {
                log.Error( "Error loading '{0}': {1}", filepath, ex.Message );
            }
        }

        /// <summary>
        /// Matching is exact and case-sensitive, so EPUB or an empty value throws; the calling
        /// append method catches this, which ends reading the rest of that file.
        /// </summary>
        private static ExternalToolAccepts GetAccepts( string accepts )
        {
            return accepts switch
            {
                "epub" => ExternalToolAccepts.EPUB,
                "mobi" => ExternalToolAccepts.MOBI,
                _ => throw new ArgumentException( string.Format( "Unrecognized {0} value {1}", nameof( ExternalToolAccepts ), accepts ) ),
            };
        }

        /// <summary>
        /// Finds the first child p element whose k attribute equals key. If there is none, the
        /// default is returned; otherwise GetAttributeOrText is asked for its v value with the same
        /// default.
        /// </summary>
        private static string GetPropertyValue( XmlElement element, string key, string defaultValue = @"" )
        {
            XmlElement? element2 = element.SelectSingleElement( @"p[@k='" + key + @"']" );
            if ( element2 == null )
            {
                return defaultValue;
            }
            return element2.GetAttributeOrText( @"v", defaultValue );
        }

        private static readonly ILogger log = LogManager.GetLogger( System.Reflection.MethodBase.GetCurrentMethod() );
    }
}
