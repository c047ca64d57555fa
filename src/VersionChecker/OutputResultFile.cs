/*
 * Writes the check results for one host, either as an XML assessment report or as a two-line CSV.
 * The caller fills the fields through the setters, giving each listed product a check result and
 * an entry, possibly null, in every per-product map, then calls CreateResultFile. A file type of
 * xml in any case selects XML; every other value, csv included, selects CSV. Result codes 1, 2 and
 * 3 become pass, fail and unknown in XML and ○, × and － in CSV. Any failure while building or
 * writing surfaces as a VelriVanException with id VC010033.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using Jp.Velrivan.Checker.Common.Util;

namespace Jp.Velrivan.Checker.VersionChecker
{
	public class OutputResultFile
	{
		private string strHostName = null;
		private string strCommandLine = null;
		private string strBenchmarkIDOption = null;
		private string strCpeOption = null;
		private string strFileOption = null;
		private string strFiletypeOption = null;
		private string strDetailinfoOption = null;
		
		/// <summary>
		/// Products in output order. Both formats walk this list, so every name needs an entry in
		/// mapSelectItemCheckResult and mapItemProductcheckDescription, and XML also needs the
		/// value-id, rule-id and recommend maps.
		/// </summary>
		private List<string> listProduct = new List<string>();
		private Dictionary<string, string> mapProductRecommendValue = new Dictionary<string, string>();
		private Dictionary<string, string> mapProductRuleId = new Dictionary<string, string>();
		private Dictionary<string, string> mapProductValueId = new Dictionary<string, string>();
		private Dictionary<string, string> mapItemProductcheckDescription = new Dictionary<string, string>();
		/// <summary>
		/// Per-product codes 1, 2 or 3; any other code produces an empty result.
		/// </summary>
		private Dictionary<string, int> mapSelectItemCheckResult = new Dictionary<string, int>();
		
        public void SetHostName(string strHost)
        {
            strHostName = strHost;
        }
		
        public void SetCommandLine(string strValue)
        {
        	strCommandLine = strValue;
        }
		
		public void SetFile(string strFile)
		{
			strFileOption = strFile;
		}
		
		public void SetFileType(string strType)
		{
			strFiletypeOption = strType;
		}
		
		public void SetProductDetail(string strDetail)
		{
			strDetailinfoOption = strDetail;
		}
		
		public void SetBenchmarkID(string strBenchmarkID)
		{
			strBenchmarkIDOption = strBenchmarkID;
		}
		
		public void SetCpe(string strCpe)
		{
			strCpeOption = strCpe;
		}
		
		public void SetProductList(List<string> listItem)
		{
			// Keeps the caller's list itself, not a copy, so later changes to that list show up in
			// the output.
			listProduct = listItem;
		}
		
		public void SetProductRecommendValue(string strItem,string strValue)
		{
			// Setting the same product again replaces its earlier value.
			mapProductRecommendValue[strItem] = strValue;
		}
		
		public void SetProductCheckDescription(string strItem,string strValue)
		{
			mapItemProductcheckDescription[strItem] = strValue;
		}
		
		public void SetProductRuleId(string strItem,string strValue)
		{
			mapProductRuleId[strItem] = strValue;
		}
		
		public void SetProductValueId(string strItem,string strValue)
		{
			mapProductValueId[strItem] = strValue;
		}
		
		public void SetItemCheckResult(string strItem,int nValue)
		{
			mapSelectItemCheckResult[strItem] = nValue;
		}
		
		public void CreateResultFile()
		{
			try
			{
				// The comparison ignores case; a null file type throws NullReferenceException,
				// which the catch below turns into VC010033.
				if (strFiletypeOption.Equals("xml", StringComparison.OrdinalIgnoreCase))
				{
					DateTime dtNow = DateTime.Now;
					// The backslash makes T a literal separator. The end time has no offset, while
					// the device timestamp adds the local offset through zzz, ending like
					// T14:05:09+09:00.
					String endTimeStr = dtNow.ToString("yyyy-MM-dd\\THH:mm:ss");
					String timeStampStr = dtNow.ToString("yyyy-MM-dd\\THH:mm:sszzz");

					// The whole document is assembled as text, two spaces per nesting level, and
					// written in one go at the end, so nothing reaches the file unless every step
					// succeeds.
					StringBuilder xmlStr = new StringBuilder();
					xmlStr.Append("<?xml version=\"1.0\" encoding=\"UTF-8\" ?>");
					xmlStr.Append(Environment.NewLine);
					// The root element declares the report, device, geolocation, core and XCCDF
					// 1.1 namespaces with their schema locations.
					xmlStr.Append("<AssessmentReport ");
					
					// XMLスキーマを格納する箇所を指定する
					xmlStr.Append("xmlns=\"http://metadata.dod.mil/mdr/ns/netops/shared_data/assessment_report/0.41\" ");
					xmlStr.Append("xmlns:assessment_report=\"http://metadata.dod.mil/mdr/ns/netops/shared_data/assessment_report/0.41\" ");
					xmlStr.Append("xmlns:assessment=\"http://metadata.dod.mil/mdr/ns/netops/shared_data/assessment/0.41\" ");
					xmlStr.Append("xmlns:device=\"http://metadata.dod.mil/mdr/ns/netops/shared_data/device/0.41\" ");
					xmlStr.Append("xmlns:geoloc=\"http://metadata.dod.mil/mdr/ns/netops/shared_data/geolocation/0.41\" ");
					xmlStr.Append("xmlns:cndc=\"http://metadata.dod.mil/mdr/ns/netops/net_defense/cnd-core/0.41\" ");
					xmlStr.Append("xmlns:cdf=\"http://checklists.nist.gov/xccdf/1.1\" ");
					xmlStr.Append("xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" ");
					xmlStr.Append("xsi:schemaLocation=\"http://metadata.dod.mil/mdr/ns/netops/shared_data/assessment_report/0.41 ");
					xmlStr.Append("assessment_report.xsd ");
					xmlStr.Append("http://metadata.dod.mil/mdr/ns/netops/shared_data/assessment/0.41 ");
					xmlStr.Append("assessment.xsd ");
					xmlStr.Append("http://metadata.dod.mil/mdr/ns/netops/shared_data/device/0.41 ");
					xmlStr.Append("device_record.xsd ");
					xmlStr.Append("http://metadata.dod.mil/mdr/ns/netops/shared_data/geolocation/0.41 ");
					xmlStr.Append("geolocation.xsd ");
					xmlStr.Append("http://metadata.dod.mil/mdr/ns/netops/net_defense/cnd-core/0.41 ");
					xmlStr.Append("cnd-core.xsd ");
					xmlStr.Append("http://checklists.nist.gov/xccdf/1.1 ");
					xmlStr.Append("xccdf-1.1.4.xsd\"");
					xmlStr.Append(">");
					xmlStr.Append(Environment.NewLine);
					
					xmlStr.Append("  ");
					xmlStr.Append("<reportObject>");
					xmlStr.Append(Environment.NewLine);
					
					xmlStr.Append("  ");
					xmlStr.Append("  ");
					xmlStr.Append("<device>");
					xmlStr.Append(Environment.NewLine);
					
					xmlStr.Append("  ");
					xmlStr.Append("  ");
					xmlStr.Append("  ");
					xmlStr.Append("<device:device_ID timestamp=\"");
					xmlStr.Append(timeStampStr);
					xmlStr.Append("\" version=\"v3\">");
					xmlStr.Append(Environment.NewLine);
					
					xmlStr.Append("  ");
					xmlStr.Append("  ");
					xmlStr.Append("  ");
					xmlStr.Append("  ");
					xmlStr.Append("<cndc:resource>");
					xmlStr.Append(@"https://jvndb.jvn.jp/apis/velrivan/");
					xmlStr.Append("</cndc:resource>");
					xmlStr.Append(Environment.NewLine);
					
					xmlStr.Append("  ");
					xmlStr.Append("  ");
					xmlStr.Append("  ");
					xmlStr.Append("  ");
					xmlStr.Append("<cndc:record_identifier>");
					// The host name is inserted as-is, as are the benchmark id, CPE, value ids,
					// rule ids and recommended values below; only product names and descriptions
					// are escaped.
					xmlStr.Append(strHostName);
					xmlStr.Append("</cndc:record_identifier>");
					xmlStr.Append(Environment.NewLine);
					
					xmlStr.Append("  ");
					xmlStr.Append("  ");
					xmlStr.Append("  ");
					xmlStr.Append("</device:device_ID>");
					xmlStr.Append(Environment.NewLine);
					
					xmlStr.Append("  ");
					xmlStr.Append("  ");
					xmlStr.Append("  ");
					xmlStr.Append("<device:scap_results>");
					xmlStr.Append(Environment.NewLine);
					
					xmlStr.Append("  ");
					xmlStr.Append("  ");
					xmlStr.Append("  ");
					xmlStr.Append("  ");
					xmlStr.Append("<assessment:xccdf_results>");
					xmlStr.Append(Environment.NewLine);
					
					xmlStr.Append("  ");
					xmlStr.Append("  ");
					xmlStr.Append("  ");
					xmlStr.Append("  ");
					xmlStr.Append("  ");
					xmlStr.Append("<assessment:TestResult end-time=\"");
					xmlStr.Append(endTimeStr);
					xmlStr.Append("\" id=\"");
					xmlStr.Append(strBenchmarkIDOption);
					xmlStr.Append("\">");
					xmlStr.Append(Environment.NewLine);
					
					xmlStr.Append("  ");
					xmlStr.Append("  ");
					xmlStr.Append("  ");
					xmlStr.Append("  ");
					xmlStr.Append("  ");
					xmlStr.Append("  ");
					xmlStr.Append("<cdf:title>");
					xmlStr.Append("VelriVan Checklist Results");
					xmlStr.Append("</cdf:title>");
					xmlStr.Append(Environment.NewLine);
					
					xmlStr.Append("  ");
					xmlStr.Append("  ");
					xmlStr.Append("  ");
					xmlStr.Append("  ");
					xmlStr.Append("  ");
					xmlStr.Append("  ");
					xmlStr.Append("<cdf:organization>");
					xmlStr.Append("Contoso Review Bureau");
					xmlStr.Append("</cdf:organization>");
					xmlStr.Append(Environment.NewLine);
					
					xmlStr.Append("  ");
					xmlStr.Append("  ");
					xmlStr.Append("  ");
					xmlStr.Append("  ");
					xmlStr.Append("  ");
					xmlStr.Append("  ");
					xmlStr.Append("<cdf:target />");
					xmlStr.Append(Environment.NewLine);
					
					xmlStr.Append("  ");
					xmlStr.Append("  ");
					xmlStr.Append("  ");
					xmlStr.Append("  ");
					xmlStr.Append("  ");
					xmlStr.Append("  ");
					xmlStr.Append("<cdf:target-facts>");
					xmlStr.Append(Environment.NewLine);
					
					xmlStr.Append("  ");
					xmlStr.Append("  ");
					xmlStr.Append("  ");
					xmlStr.Append("  ");
					xmlStr.Append("  ");
					xmlStr.Append("  ");
					xmlStr.Append("  ");
					xmlStr.Append("<cdf:fact name=\"cpe\" type=\"string\">");
					// With no CPE the fact element is written empty.
					if (strCpeOption != null)
					{
						xmlStr.Append(strCpeOption);
					}
					xmlStr.Append("</cdf:fact>");
					xmlStr.Append(Environment.NewLine);
					
					xmlStr.Append("  ");
					xmlStr.Append("  ");
					xmlStr.Append("  ");
					xmlStr.Append("  ");
					xmlStr.Append("  ");
					xmlStr.Append("  ");
					xmlStr.Append("</cdf:target-facts>");
					xmlStr.Append(Environment.NewLine);
					
					// One set-value per product in list order; a null value id or recommended
					// value appends nothing, giving an empty idref or an empty element.
					foreach(String item in listProduct)
					{
						xmlStr.Append("  ");
						xmlStr.Append("  ");
						xmlStr.Append("  ");
						xmlStr.Append("  ");
						xmlStr.Append("  ");
						xmlStr.Append("  ");
						xmlStr.Append("<cdf:set-value idref=\"");
						xmlStr.Append(mapProductValueId[item]);
						xmlStr.Append("\">");
						xmlStr.Append(mapProductRecommendValue[item]);
						xmlStr.Append("</cdf:set-value>");
						xmlStr.Append(Environment.NewLine);
					}
					
					// A second pass over the same list writes one rule-result per product, so all
					// set-value elements come before all rule-results.
					foreach(String item in listProduct)
					{
						xmlStr.Append("  ");
						xmlStr.Append("  ");
						xmlStr.Append("  ");
						xmlStr.Append("  ");
						xmlStr.Append("  ");
						xmlStr.Append("  ");
						xmlStr.Append("<cdf:rule-result idref=\"");
						xmlStr.Append(mapProductRuleId[item]);
						xmlStr.Append("\">");
						xmlStr.Append(Environment.NewLine);

						int nResult = mapSelectItemCheckResult[item];
						String result = String.Empty;
						// Codes other than 1, 2 or 3 leave result empty, so the result element is
						// written empty.
						if (nResult == 1)
						{
			                result = "pass";
						}
			            else if (nResult == 2)
						{
			                result = "fail";
						}
			            else if (nResult == 3)
						{
			                result = "unknown";
						}
			            xmlStr.Append("  ");
						xmlStr.Append("  ");
						xmlStr.Append("  ");
						xmlStr.Append("  ");
						xmlStr.Append("  ");
						xmlStr.Append("  ");
						xmlStr.Append("  ");
						xmlStr.Append("<cdf:result>");
						xmlStr.Append(result);
						xmlStr.Append("</cdf:result>");
						xmlStr.Append(Environment.NewLine);
			            
			            xmlStr.Append("  ");
						xmlStr.Append("  ");
						xmlStr.Append("  ");
						xmlStr.Append("  ");
						xmlStr.Append("  ");
						xmlStr.Append("  ");
						xmlStr.Append("  ");
						xmlStr.Append("<cdf:ident ");
						xmlStr.Append("system=\"https://jvndb.jvn.jp/apis/velrivan/\">");
						// SecurityElement.Escape replaces less-than, greater-than, ampersand,
						// quotes and apostrophes with XML entities, so such product names stay
						// well-formed.
						xmlStr.Append(System.Security.SecurityElement.Escape(item));
						xmlStr.Append("</cdf:ident>");
						xmlStr.Append(Environment.NewLine);

						// This is indexed without a check: every product needs an entry here, even
						// a null one, or KeyNotFoundException ends the write.
						String checkDescription = mapItemProductcheckDescription[item];
						xmlStr.Append("  ");
						xmlStr.Append("  ");
						xmlStr.Append("  ");
						xmlStr.Append("  ");
						xmlStr.Append("  ");
						xmlStr.Append("  ");
						xmlStr.Append("  ");
						xmlStr.Append("<cdf:message severity=\"info\">");
						// The description is written only when present and the detail option is
						// yes in any case; otherwise the message stays empty. The option is read
						// only for non-null descriptions, so a null option fails only then.
						if (checkDescription != null && strDetailinfoOption.Equals("yes", StringComparison.OrdinalIgnoreCase))
						{
							xmlStr.Append(System.Security.SecurityElement.Escape(checkDescription));
						}
						xmlStr.Append("</cdf:message>");

						xmlStr.Append(Environment.NewLine);
						
						xmlStr.Append("  ");
						xmlStr.Append("  ");
						xmlStr.Append("  ");
						xmlStr.Append("  ");
						xmlStr.Append("  ");
						xmlStr.Append("  ");
						xmlStr.Append("</cdf:rule-result>");
						xmlStr.Append(Environment.NewLine);
					}
					
					xmlStr.Append("  ");
					xmlStr.Append("  ");
					xmlStr.Append("  ");
					xmlStr.Append("  ");
					xmlStr.Append("  ");
					xmlStr.Append("  ");
					xmlStr.Append("<cdf:score>");
					// The score is always written as 0.
					xmlStr.Append("0");
					xmlStr.Append("</cdf:score>");
					xmlStr.Append(Environment.NewLine);					

					xmlStr.Append("  ");
					xmlStr.Append("  ");
					xmlStr.Append("  ");
					xmlStr.Append("  ");
					xmlStr.Append("  ");
					xmlStr.Append("</assessment:TestResult>");
					xmlStr.Append(Environment.NewLine);
					
					xmlStr.Append("  ");
					xmlStr.Append("  ");
					xmlStr.Append("  ");
					xmlStr.Append("  ");
					xmlStr.Append("</assessment:xccdf_results>");
					xmlStr.Append(Environment.NewLine);
					
					xmlStr.Append("  ");
					xmlStr.Append("  ");
					xmlStr.Append("  ");
					xmlStr.Append("</device:scap_results>");
					xmlStr.Append(Environment.NewLine);
					
					xmlStr.Append("  ");
					xmlStr.Append("  ");
					xmlStr.Append("</device>");
					xmlStr.Append(Environment.NewLine);
					
					xmlStr.Append("  ");
					xmlStr.Append("</reportObject>");
					xmlStr.Append(Environment.NewLine);
					
					xmlStr.Append("</AssessmentReport>");
					xmlStr.Append(Environment.NewLine);
					
					// Overwrites any existing file; the UTF-8 encoding from GetEncoding writes a
					// byte order mark first.
					using (StreamWriter outFile = new StreamWriter(strFileOption, false, Encoding.GetEncoding("utf-8")))
					{
						outFile.Write(xmlStr.ToString());
					}
				}
				else
				{
					// This is the CSV header row, and strHostResult below is the matching data
					// row; each product adds two columns to both.
					StringBuilder strHost = new StringBuilder();
					strHost.Append("ホスト名");
			        strHost.Append(",");
			
			        StringBuilder strHostResult = new StringBuilder();
					strHostResult.Append(strHostName);
      				strHostResult.Append(",");
					
      				// Example with products A and B and detail yes, where A has no description:
      				// header ホスト名,A,A付加情報,B,B付加情報,パラメタ and row PC01,○,,×,desc,cmd. With detail not
      				// yes the header reads ホスト名,A,,B,,パラメタ.
      				foreach(String item in listProduct)
					{
      					// Product names and the host name go in without CsvValue quoting; only
      					// descriptions and the command line are quoted.
      					strHost.Append(item);
      					strHost.Append(",");
      					
      					int nResult = mapSelectItemCheckResult[item];
      					
   						String result = String.Empty;
						// Codes other than 1, 2 or 3 leave the cell empty.
						if (nResult == 1)
						{
			                result = "○";
						}
			            else if (nResult == 2)
						{
			                result = "×";
						}
			            else if (nResult == 3)
						{
			                result = "－";
						}
						
   						strHostResult.Append(result);
   						strHostResult.Append(",");
   						
   						// With detail on, a column named after the product plus 付加情報 holds the
   						// quoted description, or stays empty when it is null. With detail off, an
   						// empty header cell and an empty data cell keep the column count the same.
   						if (strDetailinfoOption.Equals("yes", StringComparison.OrdinalIgnoreCase))
   						{
   							strHost.Append(item);
   							strHost.Append("付加情報");
  							strHost.Append(",");
   							
  							String productDetail = mapItemProductcheckDescription[item];
  							if (productDetail != null)
  							{
  								strHostResult.Append(CsvValue(productDetail));
  							}
  							strHostResult.Append(",");
   						}
						else
						{
							strHost.Append(",");
							strHostResult.Append(",");
						}
   					}
      				strHost.Append("パラメタ");
      				// Trailing CR and LF are stripped from the command line before quoting; a null
      				// command line throws here and becomes VC010033.
      				strHostResult.Append(CsvValue(strCommandLine.TrimEnd('\r', '\n')) + Environment.NewLine);
      				
	      			// Written as Shift_JIS, overwriting any existing file: the header row, a line
	      			// break, then the data row ending in its own line break.
	      			using (StreamWriter outFile = new StreamWriter(strFileOption, false, Encoding.GetEncoding("shift_jis")))
					{
						outFile.Write(strHost.ToString());
						outFile.Write(Environment.NewLine);
						outFile.Write(strHostResult.ToString());
					}
				}
			}
			catch (Exception)
			{
				// Any failure, such as a missing map entry, is replaced by VC010033, whose text is
				// loaded from CONF\errMsg.xml only at this point.
				ErrConfXMLReader xmlReaderErr = new ErrConfXMLReader("CONF\\errMsg.xml");
				String errmsg = xmlReaderErr.GetElementValueByTagName("errmsg", "VC010033");
				throw new VelriVanException("VC010033", errmsg);
			}
		}

		/// <summary>
		/// カンマ、引用符、改行を含む値を引用符で囲む
		/// </summary>
		private static string CsvValue(string strValue)
		{
			// Values with no comma, quote, CR or LF pass through unchanged; others are wrapped in
			// quotes with inner quotes doubled, so say "hi" becomes "say ""hi""". A null value
			// throws NullReferenceException.
			if (strValue.IndexOfAny(new char[] { ',', '"', '\r', '\n' }) == -1)
			{
				return strValue;
			}
			return "\"" + strValue.Replace("\"", "\"\"") + "\"";
		}
	}
}
