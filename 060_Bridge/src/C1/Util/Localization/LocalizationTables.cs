/*
 * Adds Japanese text for property descriptions, the Misc category and error messages, but only
 * when the culture name starts with ja; other cultures leave all tables untouched. Description
 * keys match those given to LocalizedDescriptionAttribute, and message keys are the English texts
 * that CacheKeys passes to H.ek.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using System.Data.Common;
using System.Data.OleDb;
using System.Xml.Serialization;

using C1.Data.SchemaObjects;
using C1.Data.SchemaObjects.Loading;
using C1.Data.SchemaObjects.Util;
using C1.Data;
using C1.Data.Session;

using C1.Util.Localization;

namespace C1.Util.Localization
{
	internal class LocalizationTables
	{
		internal static void AddJapaneseStrings( Hashtable descriptions, Hashtable categories, Hashtable strings, Hashtable others, string cultureName )
		{
			// Hashtable.Add throws on a key that already exists, so calling this twice with the
			// same tables fails.
			if ( cultureName.StartsWith( "ja" ) )
			{
				descriptions.Add( "C1WebExpressConnection.CacheProperties", "キャッシュ設定を含む CacheProperties オブジェクトを取得します。" );
				descriptions.Add( "C1WebExpressConnection.SessionCacheProperties", "デフォルトのセッションキャッシュ設定を含む SessionCacheProperties オブジェクトを取得します。" );
				descriptions.Add( "C1WebExpressTable.MemoryResident", "パフォーマンスを最適化するために、このテーブルデータの全体を常にメモリ内に保持する必要があるかどうかを示す値を取得または設定します（読み取り専用モードでのみ使用可能）。" );
				categories.Add( "Misc", "その他" );
				strings.Add( "Objects of a C1DataSet-derived class cannot be serialized. Only C1DataSet is serializable.", "C1DataSetからの派生クラスのオブジェクトは、シリアル化できません。シリアル化はC1DataSetでのみ可能です。" );
				strings.Add( "The global and session cache can't be used if SessionStateMode is Off.", "グローバルおよびセッションキャッシュは、SessionStateModeがOffの場合には使用できません。" );
				strings.Add( "The Session cache can't be accessed if the WebPage property is not set.", "WebPageプロパティが設定されていなければ、セッションキャッシュへはアクセスできません。" );
			}
		}
	}
}
