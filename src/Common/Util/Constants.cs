/*
 * Gathers the fixed strings and numbers shared across the checker. These are the settings and
 * error-message file paths with the element names read from them, command-line option names with
 * their accepted values, and element and attribute names for reading XCCDF benchmark and OVAL
 * definition XML. It also holds query-parameter names, exit-status codes, registry root names with
 * their numeric handles, font settings, and the text fragments from which an XML assessment report
 * and a CSV header are assembled. Every member is a public const, so there is no state and no call
 * order, and each value is copied into every referencing assembly at build time, so a change needs
 * those callers rebuilt. Many groups work as sets, such as an option name with its allowed values
 * or an opening fragment with its closing fragment, and callers rely on exact spelling and case.
 */
using System.Linq;

namespace Jp.Velrivan.Checker.Common.Util {
    /// <summary>
    /// 定数定義を行うクラスです
    /// </summary>
    public class Constants {

        /// <summary>
        /// 設定ファイル（sysconfig.xml）のパス（相対パス）+ ファイル名です
        /// </summary>
        public const string FILE_NAME_SYSCONFIG = "CONF\\sysconfig.xml";

        /// <summary>
        /// 設定ファイル（sysconfig.xml）のファイル名です
        /// </summary>
        public const string SYSCONFIG = "sysconfig.xml";

        /// <summary>
        /// エラーメッセージ設定ファイル（errMsg.xml）のパス（相対パス）＋ファイル名です
        /// </summary>
        public const string FILE_NAME_ERRMSG = "CONF\\errMsg.xml";

        /// <summary>
        /// エラーメッセージ設定ファイル（errMsg.xml）のファイル名です
        /// </summary>
        public const string ERRMSG = "errMsg.xml";

        /// <summary>
        /// Element names looked up in the settings XML. Each value must match the element in the
        /// file character for character, including mixed case such as 'defBenchmarkID' or
        /// 'screenSizeW', because XML names are case-sensitive. A mismatch makes the element look
        /// absent, and ERRMSG_TAGNOTFOUND below holds the settings-file "tag not found" text for
        /// that case.
        /// </summary>
        public const string XMLTAG_COMMON = "common";
        public const string XMLTAG_LAYOUT = "layout";
        public const string XMLTAG_OVALLIST = "ovallist";
        public const string XMLTAG_OVALDATA = "ovaldata";
        public const string XMLTAG_OSCHECK = "oscheck";
        public const string XMLTAG_XCCDFLIST = "xccdflist";
        public const string XMLTAG_CHECKRESULT = "checkresult";
        public const string XMLTAG_LABELS = "labels";
        public const string XMLTAG_DOMAIN = "domain";
        public const string XMLTAG_SERVLET = "servlet";
        public const string XMLTAG_DEFBENCHMARKID = "defBenchmarkID";
        /// <summary>
        /// These keys and the two screen-size keys below name settings whose content is read as
        /// element text, so a caller that needs a number has to parse it from the string.
        /// </summary>
        public const string XMLTAG_ALLVCMAXLINENUM = "allvcMaxLineNum";
        public const string XMLTAG_VCMAXLINENUM = "vcMaxLineNum";
        public const string XMLTAG_DTMAXLINENUM = "dtMaxLineNum";
        public const string XMLTAG_SCREENSIZEW = "screenSizeW";
        public const string XMLTAG_SCREENSIZEH = "screenSizeH";
        public const string XMLTAG_METHODNAME = "methodname";
        public const string XMLTAG_LANG = "lang";
        public const string XMLTAG_CPECOUNT = "cpecount";
        public const string XMLTAG_CPENAME1 = "cpename1";
        public const string XMLTAG_VALUE1 = "value1";
        public const string XMLTAG_LATEST = "latest";
        public const string XMLTAG_NOTLATEST = "notlatest";
        public const string XMLTAG_NOTINSTALL = "notinstall";
        public const string XMLTAG_RESULTOK = "resultok";
        public const string XMLTAG_RESULTNG = "resultng";
        public const string XMLTAG_RESULTUNKNOWN = "resultunknown";
        /// <summary>
        /// Keys for label text rather than behaviour, so changing a value means renaming the
        /// matching element in the settings file as well.
        /// </summary>
        public const string XMLTAG_TITLEVC = "titleVc";
        public const string XMLTAG_TOOLNAMEVC = "toolNameVc";
        public const string XMLTAG_BUTTON1 = "button1";
        public const string XMLTAG_BUTTON2 = "button2";
        public const string XMLTAG_BUTTON3 = "button3";
        public const string XMLTAG_BUTTON4 = "button4";
        public const string XMLTAG_BUTTON5 = "button5";
        public const string XMLTAG_SAVEBUTTON = "savebutton";
        public const string XMLTAG_MESSAGEVC = "messageVc";
        /// <summary>
        /// Heading keys come in asc/desc pairs, with verresulthead also having a plain form. Adding
        /// another pair needs both keys present in the file.
        /// </summary>
        public const string XMLTAG_VERSIHINMEIHEADASC = "versihinmeiheadasc";
        public const string XMLTAG_VERSIHINMEIHEADDESC = "versihinmeiheaddesc";
        public const string XMLTAG_VERRESULTHEAD = "verresulthead";
        public const string XMLTAG_VERRESULTHEADASC = "verresultheadasc";
        public const string XMLTAG_VERRESULTHEADDESC = "verresultheaddesc";
        public const string XMLTAG_VERDETAILSHEADASC = "verdetailsheadasc";
        public const string XMLTAG_VERDETAILSHEADDESC = "verdetailsheaddesc";
        public const string XMLTAG_DETAILSBUTTON = "detailsbutton";
        /// <summary>
        /// The constant names spell "DATAILS" while the values spell "details", so search by the
        /// value when tracing a key to the file. The numbered suffixes run 2 to 6 and then jump to
        /// 10.
        /// </summary>
        public const string XMLTAG_VERDATAILSLAVEL2 = "verdetailslavel2";
        public const string XMLTAG_VERDATAILSLAVEL3 = "verdetailslavel3";
        public const string XMLTAG_VERDATAILSLAVEL4 = "verdetailslavel4";
        public const string XMLTAG_VERDATAILSLAVEL5 = "verdetailslavel5";
        public const string XMLTAG_VERDATAILSLAVEL6 = "verdetailslavel6";
        public const string XMLTAG_VERDATAILSLAVEL10 = "verdetailslavel10";

        /// <summary>
        /// The two values differ in form, one joined and one with an underscore, so neither can be
        /// derived from the other.
        /// </summary>
        public const string XMLTAG_V2MODECPE = "v2modecpe";
        public const string XMLTAG_V2_MODE = "v2_mode";

        /// <summary>
        /// XMLTAG_PATH holds the same text "path" as TAGNAME_PATH further down; the two serve
        /// different lookups but cannot be told apart by value. The noticedlg_, proxydlg_ and
        /// proxyset_ prefixes keep each dialog's label keys apart within one file.
        /// </summary>
        public const string XMLTAG_PATH = "path";
        public const string XMLTAG_NOTICEDLG_TITLE = "noticedlg_title";
        public const string XMLTAG_NOTICEDLG_BUTTON1 = "noticedlg_button1";
        public const string XMLTAG_PROXYDLG_TITLE = "proxydlg_title";
        public const string XMLTAG_PROXYDLG_MESSAGE = "proxydlg_message";
        public const string XMLTAG_PROXYDLG_USERNAME = "proxydlg_username";
        public const string XMLTAG_PROXYDLG_PASSWORD = "proxydlg_password";
        public const string XMLTAG_PROXYDLG_BUTTON1 = "proxydlg_button1";
        public const string XMLTAG_PROXYDLG_BUTTON2 = "proxydlg_button2";
        public const string XMLTAG_PROXYDLG_CHECKTXT = "proxydlg_checktxt";
        public const string XMLTAG_PROXYSET_TITLE = "proxyset_title";
        public const string XMLTAG_PROXYSET_MESSAGE = "proxyset_message";
        public const string XMLTAG_PROXYSET_CAUTION = "proxyset_caution";
        public const string XMLTAG_PROXYSET_ADDRESS = "proxyset_address";
        public const string XMLTAG_PROXYSET_USERNAME = "proxyset_username";
        public const string XMLTAG_PROXYSET_PASSWORD = "proxyset_password";
        public const string XMLTAG_PROXYSET_BUTTON1 = "proxyset_button1";
        public const string XMLTAG_PROXYSET_BUTTON2 = "proxyset_button2";

        /// <summary>
        /// The child names "enabled", "url", "username" and "password" are generic, so a lookup has
        /// to be scoped below the notification or proxy element or it can match another element of
        /// the same name.
        /// </summary>
        public const string XMLTAG_NOTIFY = "notification";
        public const string XMLTAG_NOTIFY_ENABLED = "enabled";
        public const string XMLTAG_PROXY = "proxy";
        public const string XMLTAG_PROXY_URL = "url";
        public const string XMLTAG_PROXY_USERNAME = "username";
        public const string XMLTAG_PROXY_PASSWORD = "password";

        /// <summary>
        /// Parent element of the message entries in the error-message file; the codes below are the
        /// keys found under it.
        /// </summary>
        public const string ERRMSG_PARENTTAG = "errmsg";
        /// <summary>
        /// The constant name drops the two-letter prefix of its value. For example, ERRMSG_010030
        /// holds "VC010030" while ERRMSG_000000 holds "XX000000", so the prefix can only be learnt
        /// from the value. The list is not in numeric order, so look codes up by name.
        /// </summary>
        public const string ERRMSG_000000 = "XX000000";
        public const string ERRMSG_000001 = "XX000001";
        public const string ERRMSG_010030 = "VC010030";
        public const string ERRMSG_010031 = "VC010031";
        public const string ERRMSG_010018 = "VC010018";
        public const string ERRMSG_020025 = "VC020025";
        public const string ERRMSG_030003 = "VC030003";
        public const string ERRMSG_030015 = "VC030015";
        public const string ERRMSG_030006 = "VC030006";
        public const string ERRMSG_030020 = "VC030020";
        public const string ERRMSG_030021 = "VC030021";
        public const string ERRMSG_030022 = "VC030022";
        public const string ERRMSG_040007 = "VC040007";
        public const string ERRMSG_040008 = "VC040008";
        public const string ERRMSG_040010 = "VC040010";
        public const string ERRMSG_040011 = "VC040011";
        public const string ERRMSG_040012 = "VC040012";
        public const string ERRMSG_040013 = "VC040013";
        public const string ERRMSG_090099 = "VC090099";
        public const string ERRMSG_040014 = "VC040014";
        public const string ERRMSG_010033 = "VC010033";
        public const string ERRMSG_010020 = "VC010020";
        public const string ERRMSG_010036 = "VC010036";
        public const string ERRMSG_050001 = "VC050001";
        public const string ERRMSG_050002 = "VC050002";
        public const string ERRMSG_050003 = "VC050003";


        // 終了ステータス
        public const string EXITCODE_00 = "0";
        /// <summary>
        /// Exit statuses are kept as strings, so a caller that sets the process exit code must
        /// parse them to integers first. For example, "10" becomes 10.
        /// </summary>
        public const string EXITCODE_01 = "1";     // 要求が不正です
        public const string EXITCODE_02 = "2";     // システムエラー
        public const string EXITCODE_03 = "3";     // チェックに失敗
        public const string EXITCODE_10 = "10";   // VelriVan API に HTTP プロトコルが接続できない
        public const string EXITCODE_11 = "11";   // VelriVan API の戻り値が不正な値
        /// <summary>
        /// No constants cover values 4 to 9 or 12 to 98.
        /// </summary>
        public const string EXITCODE_99 = "99";


        // 動作引数
        public const string OPTION_CHK = "chk";
        /// <summary>
        /// OPTION_CHK names the option, and these two are the values written for it.
        /// </summary>
        public const string OPTION_CHK_ALLCHK = "allchk";
        public const string OPTION_CHK_UNCHK = "unchk";
        
        /// <summary>
        /// "benchmarkID" ends in capital "ID", while URL_BENCHMARK_ID below is "benchmarkId". The
        /// two are distinct keys and a case-sensitive comparison will not treat them as the same.
        /// </summary>
        public const string OPTION_BENCHMARKID = "benchmarkID";
        public const string OPTION_PLATFORM = "platform";
        public const string OPTION_FILE = "file";
        /// <summary>
        /// The option name uses an underscore, and "csv" and "xml" are the two values named for it.
        /// </summary>
        public const string OPTION_FILETYPE = "file_type";
        public const string OPTION_FILETYPE_CSV = "csv";
        public const string OPTION_FILETYPE_XML = "xml";
        /// <summary>
        /// Only two interface values are named here; both are lowercase.
        /// </summary>
        public const string OPTION_UI_GUI = "gui";
        public const string OPTION_UI_CUI = "cui";
        public const string OPTION_CPENAME = "cpeName";
        public const string OPTION_GUIDEAREAMESSAGE = "guideareaMessage";
        /// <summary>
        /// The log mode values are "new" and "add"; nothing else is named for this option.
        /// </summary>
        public const string OPTION_LOGMODE = "logmode";
        public const string OPTION_LOGMODE_NEW = "new";
        public const string OPTION_LOGMODE_ADD = "add";

        /// <summary>
        /// detailinfo takes "no"/"yes" while autoaction takes "on"/"off", so the two switches
        /// cannot share one set of accepted words.
        /// </summary>
        public const string OPTION_DETAILINFO = "detailinfo";
        public const string OPTION_DETAILINFO_NO = "no";
        public const string OPTION_DETAILINFO_YES = "yes";
        public const string OPTION_AUTOACTION = "autoaction";
        public const string OPTION_AUTOACTION_ON = "on";
        public const string OPTION_AUTOACTION_OFF = "off";

        // XML解析用のタグ名称
        public const string TAGNAME_BENCHMARK = "Benchmark";
        /// <summary>
        /// Names from XCCDF benchmark documents. Benchmark, Profile, Group and Rule are capitalised
        /// while title, select and check are not, and each must be matched with that exact case.
        /// </summary>
        public const string TAGNAME_TITLE = "title";
        public const string TAGNAME_PROFILE = "Profile";
        public const string TAGNAME_SELECT = "select";
        public const string TAGNAME_GROUP = "Group";
        /// <summary>
        /// TAGNAME_L_VALUE "Value" and TAGNAME_S_VALUE "value" differ only in case. In XML these
        /// are two different elements, so swapping the constants changes which nodes match.
        /// </summary>
        public const string TAGNAME_L_VALUE = "Value";
        public const string TAGNAME_Rule = "Rule";
        public const string TAGNAME_CHECK = "check";
        public const string TAGNAME_CHECK_EXPORT = "check-export";
        /// <summary>
        /// Names with a "jvndef:" prefix include the namespace prefix. If they are compared against
        /// qualified node names, they match only documents that use that exact prefix.
        /// </summary>
        public const string TAGNAME_JVNDEF_DISPLAY_UNITS = "jvndef:display_units";
        public const string TAGNAME_JVNDEF_TITLE = "jvndef:title";
        public const string TAGNAME_JVNDEF_DISPLAYPOLICY = "jvndef:display_policy";
        public const string TAGNAME_JVNDEF_DISPLAYDETAIL = "jvndef:display_detail";
        public const string TAGNAME_S_VALUE = "value";
        public const string TAGNAME_JVNDEF_UNIT_TIME = "jvndef:unit_time";
        public const string TAGNAME_JVNDEF_UNIT_NUMBER = "jvndef:unit_number";
        public const string TAGNAME_JVNDEF_UNIT_NAME = "jvndef:unit_name";
        public const string TAGNAME_JVNDEF_UNIT_REPLACE = "jvndef:unit_replace";
        public const string TAGNAME_JVNDEF_UNIT_AND = "jvndef:unit_and";
        public const string TAGNAME_CHECK_CONTENT_REF = "check-content-ref";
        public const string TAGNAME_DESCRIPTION = "description";
        public const string TAGNAME_REFERENCE = "reference";
        /// <summary>
        /// Also carries its prefix, here "status:". A document that binds the same namespace to
        /// another prefix would not match by name.
        /// </summary>
        public const string TAGNAME_STATUS = "status:Status";
        public const string TAGNAME_METADATA = "metadata";
        public const string TAGNAME_JVNMETA_OVAL_METADATA = "jvnmeta:oval-metadata";
        public const string TAGNAME_JVNMETA_TITLE = "jvnmeta:title";
        public const string TAGNAME_JVNMETA_REFERENCE = "jvnmeta:reference";
        /// <summary>
        /// OVAL top-level sections: definitions, tests, objects, states and variables. Entries in
        /// tests point at objects and states through ATTRIBUTE_OBJECT_REF and ATTRIBUTE_STATE_REF
        /// below.
        /// </summary>
        public const string TAGNAME_DEFINITIONS = "definitions";
        public const string TAGNAME_DEFINITION = "definition";
        public const string TAGNAME_CRITERIA = "criteria";
        public const string TAGNAME_EXTEND_DEFINITION = "extend_definition";
        public const string TAGNAME_CRITERION = "criterion";
        public const string TAGNAME_AFFECTED = "affected";
        public const string TAGNAME_PLATFORM = "platform";
        public const string TAGNAME_TESTS = "tests";
        public const string TAGNAME_OBJECTS = "objects";
        public const string TAGNAME_STATES = "states";
        public const string TAGNAME_VARIABLES = "variables";
        /// <summary>
        /// Each test kind comes as a triple of _test, _object and _state names, followed by the
        /// child elements read from that kind's object and state. The same pattern holds for
        /// registry, wmi57, rpminfo and filehash58.
        /// </summary>
        public const string TAGNAME_FILE_TEST = "file_test";
        public const string TAGNAME_FILE_OBJECT = "file_object";
        public const string TAGNAME_FILE_STATE = "file_state";
        public const string TAGNAME_FILEPATH = "filepath";
        public const string TAGNAME_PATH = "path";
        public const string TAGNAME_FILENAME = "filename";
        public const string TAGNAME_MS_CHECKSUM = "ms_checksum";
        public const string TAGNAME_VERSION = "version";
        public const string TAGNAME_REGISTRY_TEST = "registry_test";
        public const string TAGNAME_REGISTRY_OBJECT = "registry_object";
        public const string TAGNAME_REGISTRY_STATE = "registry_state";
        public const string TAGNAME_HIVE = "hive";
        public const string TAGNAME_KEY = "key";
        public const string TAGNAME_NAME = "name";
        /// <summary>
        /// Child names for the wmi57 kind: a namespace, a query string and a result.
        /// </summary>
        public const string TAGNAME_WMI57_TEST = "wmi57_test";
        public const string TAGNAME_WMI57_OBJECT = "wmi57_object";
        public const string TAGNAME_WMI57_STATE = "wmi57_state";
        public const string TAGNAME_WMI57_NAMESPACE = "namespace";
        public const string TAGNAME_WMI57_WQL = "wql";
        public const string TAGNAME_WMI57_RESULT = "result";
        /// <summary>
        /// The rpminfo state carries an evr element, and DATATYPE_EVRSTRING below names the
        /// datatype used for comparing such values.
        /// </summary>
        public const string TAGNAME_RPMINFO_TEST = "rpminfo_test";
        public const string TAGNAME_RPMINFO_OBJECT = "rpminfo_object";
        public const string TAGNAME_RPMINFO_STATE = "rpminfo_state";
        public const string TAGNAME_EVR = "evr";
        /// <summary>
        /// The hash_type element is paired with the hash-method names MD5, SHA-1, SHA-224, SHA-256,
        /// SHA-384 and SHA-512 defined further down. Those use uppercase and hyphens and must be
        /// compared in that form.
        /// </summary>
        public const string TAGNAME_FILEHASH58_TEST = "filehash58_test";
        public const string TAGNAME_FILEHASH58_OBJECT = "filehash58_object";
        public const string TAGNAME_FILEHASH58_STATE = "filehash58_state";
        public const string TAGNAME_HASH_TYPE = "hash_type";
        public const string TAGNAME_HASH = "hash";
        /// <summary>
        /// Variable kinds and the components used inside them. A var_ref attribute elsewhere in the
        /// document refers to one of these variables.
        /// </summary>
        public const string TAGNAME_LOCAL_VARIABLE = "local_variable";
        public const string TAGNAME_VARIABLE_COMPONENT = "variable_component";
        public const string TAGNAME_CONSTANT_VARIABLE = "constant_variable";
        public const string TAGNAME_EXTERNAL_VARIABLE = "external_variable";
        public const string TAGNAME_OBJECT_COMPONENT = "object_component";
        public const string TAGNAME_POSSIBLE_VALUE = "possible_value";
        public const string TAGNAME_POSSIBLE_RESTRICTION = "possible_restriction";
        public const string TAGNAME_OBJECT = "object";
        public const string TAGNAME_STATE = "state";
        public const string TAGNAME_JVNDEF_FILENAME = "jvndef:filename";
        public const string TAGNAME_JVNDEF_FUNCTIONNAME = "jvndef:functionname";
        public const string TAGNAME_JVNDEF_PARAMETER = "jvndef:parameter";
        /// <summary>
        /// The only capitalised name in this run alongside the XCCDF ones above.
        /// </summary>
        public const string TAGNAME_VENDORINFO = "VendorInfo";
        public const string TAGNAME_DEFINITION_ITEM = "definition-item";

        // XMLで使用する属性名称
        public const string ATTRIBUTE_REF_URL = "ref_url";
        /// <summary>
        /// Attribute names, matched against attributes rather than elements. Several, such as "id",
        /// "name" and "type", are generic and appear on many different elements.
        /// </summary>
        public const string ATTRIBUTE_OBJECT_REF = "object_ref";
        public const string ATTRIBUTE_STATE_REF = "state_ref";
        public const string ATTRIBUTE_OPERATION = "operation";
        public const string ATTRIBUTE_VAR_REF = "var_ref";
        public const string ATTRIBUTE_TEST_REF = "test_ref";
        /// <summary>
        /// Includes the "xsi:" prefix, so it matches only where that prefix is bound in the
        /// document.
        /// </summary>
        public const string ATTRIBUTE_XSI_NIL = "xsi:nil";
        public const string ATTRIBUTE_SELECTOR = "selector";
        public const string ATTRIBUTE_ID = "id";
        public const string ATTRIBUTE_IDREF = "idref";
        public const string ATTRIBUTE_VALUE_ID = "value-id";
        public const string ATTRIBUTE_TYPE = "type";
        public const string ATTRIBUTE_OPERATOR = "operator";
        public const string ATTRIBUTE_FROM = "from";
        public const string ATTRIBUTE_TO = "to";
        public const string ATTRIBUTE_UNIT = "unit";
        public const string ATTRIBUTE_OPERAND = "operand";
        public const string ATTRIBUTE_HREF = "href";
        public const string ATTRIBUTE_NAME = "name";
        /// <summary>
        /// Two attribute names that sit side by side, one for each outcome.
        /// </summary>
        public const string ATTRIBUTE_TRUERESULT = "trueresult";
        public const string ATTRIBUTE_FALSERESULT = "falseresult";
        public const string ATTRIBUTE_DEFINITION_REF = "definition_ref";
        public const string ATTRIBUTE_FAMILY = "family";
        /// <summary>
        /// ATTRIBUTE_FAMILY names the attribute whose content OS_VALUE_WINDOWS and OS_VALUE_UNIX
        /// below can be compared with.
        /// </summary>
        public const string ATTRIBUTE_CLASS = "class";
        
        // AFFECTED属性
        public const string ATTRIBUTE_REF_ID = "ref_id";

        // DATATYPE属性
        public const string ATTRIBUTE_DATATYPE = "datatype";

        // item_field
        public const string ATTRIBUTE_ITEM_FIELD = "item_field";

        // record_field
        public const string ATTRIBUTE_RECORD_FIELD = "record_field";

        // literal_component
        public const string ATTRIBUTE_LITERAL_DOMPONENT = "literal_component";

        // ハッシュ値算出メソッド[MD5]
        public const string TAGNAME_VALUE_MD5 = "MD5";
        // ハッシュ値算出メソッド[SHA-1]
        public const string TAGNAME_VALUE_SHA_1 = "SHA-1";
        // ハッシュ値算出メソッド[SHA-224]
        public const string TAGNAME_VALUE_SHA_224 = "SHA-224";
        // ハッシュ値算出メソッド[SHA-256]
        public const string TAGNAME_VALUE_SHA_256 = "SHA-256";
        // ハッシュ値算出メソッド[SHA-384]
        public const string TAGNAME_VALUE_SHA_384 = "SHA-384";
        // ハッシュ値算出メソッド[SHA-512]
        public const string TAGNAME_VALUE_SHA_512 = "SHA-512";

        // 属性値であるタグ
        // バージョンチェックの属性
        public const string ATTRIBUTE_VALUE_VERSIONCHECK = "versioncheck";

        // 結果取得で使用する値
        public const string RESULT_VALUE_0 = "0";
        /// <summary>
        /// "0" and "1" here are the same text as EXITCODE_00 and EXITCODE_01, but they belong to a
        /// different purpose; keep each use on its own constant.
        /// </summary>
        public const string RESULT_VALUE_1 = "1";

        // URL定数
        public const string URL_BENCHMARK_ID = "benchmarkId";
        /// <summary>
        /// Bare parameter names and values with no "=" or "&amp;", so the caller adds the
        /// separators when it builds a query.
        /// </summary>
        public const string URL_QESTION_KEY = "ques";
        public const string URL_QUESTION_VALUE = "?";
        public const string URL_METHOD = "method";
        public const string URL_TYPE = "type";
        public const string URL_VALUE_1 = "1";

        // URLタグ
        public const string URL_INTERNALTYPE = "internalType";
        /// <summary>
        /// More parameter names and values. "latest" and "platform" here duplicate the text of
        /// XMLTAG_LATEST and TAGNAME_PLATFORM without being interchangeable with them.
        /// </summary>
        public const string URL_INVENTORY = "inventory";
        public const string URL_VULNERABILITY = "vulnerability";
        public const string URL_LATEST = "latest";
        public const string URL_TRUE = "true";
        public const string URL_PLATFORM = "platform";
        public const string URL_CCENAME = "cceName";
        public const string URL_CPENAME = "cpeName";
        public const string URL_OVALID = "ovalId";

        public const string URL_MODE = "mode";

        // エラー内容定数
        public const string ERROR_CODE = "エラーコード： ";
        /// <summary>
        /// Labels end in a full-width colon and a space, so a value can be appended directly. For
        /// example, ERROR_CODE + "VC010030" gives "エラーコード： VC010030". ERROR_DETAIL below has no
        /// trailing space, so text appended to it follows the colon immediately.
        /// </summary>
        public const string ERROR_MESSAGE = "エラーメッセージ： ";

        // Datatype定数
        public const string DATATYPE_STRING = "string";
        /// <summary>
        /// Datatype names. "version" equals TAGNAME_VERSION but serves a different lookup.
        /// </summary>
        public const string DATATYPE_NUMBER = "number";
        public const string DATATYPE_INT = "int";
        public const string DATATYPE_VERSION = "version";
        public const string DATATYPE_EVRSTRING = "evr_string";

        // operator定数
        public const string OPERATOR_AND = "AND";
        /// <summary>
        /// Criteria operators are uppercase, unlike the operation values below.
        /// </summary>
        public const string OPERATOR_OR = "OR";
        public const string OPERATOR_NOT = "NOT";
        public const string OPERATOR_XOR = "XOR";
        public const string OPERATOR_ONE = "ONE";

        // operation定数
        public const string OPRT_EQUALS = "equals";
        /// <summary>
        /// Operation values are lowercase and contain spaces, for example "greater than or equal".
        /// They match only when compared as exact text, spaces included.
        /// </summary>
        public const string OPRT_NOTEQUAL = "not equal";
        public const string OPRT_GREATERTHAN = "greater than";
        public const string OPRT_GREATERTHANOREQUAL = "greater than or equal";
        public const string OPRT_LESSTHAN = "less than";
        public const string OPRT_LESSTHANOREQUAL = "less than or equal";
        public const string OPRT_CASEINSENSITIVE_EQUALS = "case insensitive equals";
        public const string OPRT_CASEINSENSITIVE_NOTEQUAL = "case insensitive not equal";
        public const string OPRT_PATTERNMATCH = "pattern match";
        public const string OPRT_BITWISEAND = "bitwise and";
        public const string OPRT_BITWISEOR = "bitwise or";
        
        // APIエラー用
        public const string ATTRIBUTE_TOTAL_RES_RET = "totalResRet";
        /// <summary>
        /// Attribute names read from an API response to find its overall result, return code and
        /// error details.
        /// </summary>
        public const string ATTRIBUTE_RET_CD = "retCd";
        public const string ATTRIBUTE_ERR_CD = "errCd";
        public const string ATTRIBUTE_ERR_MSG = "errMsg";
        
        // 設定関連
        public const string ERRMSG_READ_EXPT = "設定ファイルの読み込み中に例外が発生しました。";
        /// <summary>
        /// Fixed message texts used as-is; some, such as SEI_HIN_MEI and TAB_NAME, end with a colon
        /// and space so a name can be appended.
        /// </summary>
        public const string ERRMSG_TAGNOTFOUND = "設定ファイルにタグが見つかりません。";
        public const string SYSTEM_ERR = "システムエラーが発生しました。";
        public const string MULTIPLE_INSTANCE_ERR = "閉じてから起動してください。";
        public const string SEI_HIN_MEI = "製品名： ";
        public const string TAB_NAME = "タグ名： ";
        public const string ERROR_DETAIL = "詳細コード：";
        public const string ERROR_MESSAGE_CAPTION = "メッセージ";
        
        // Jreg4定数
        public const string HKEY_CLASSES_ROOT = "HKEY_CLASSES_ROOT";
        /// <summary>
        /// Registry root names in full form. Each has a numeric partner below with a matching
        /// _VALUE suffix.
        /// </summary>
        public const string HKEY_CURRENT_USER = "HKEY_CURRENT_USER";
        public const string HKEY_LOCAL_MACHINE = "HKEY_LOCAL_MACHINE";
        public const string HKEY_USERS = "HKEY_USERS";
        public const string HKEY_CURRENT_CONFIG = "HKEY_CURRENT_CONFIG";

        /// <summary>
        /// The predefined registry handles as signed 32-bit ints. -2147483648 is 0x80000000, and
        /// each following root adds one.
        /// </summary>
        public const int HKEY_CLASSES_ROOT_VALUE = -2147483648;
        public const int HKEY_CURRENT_USER_VALUE = -2147483647;
        public const int HKEY_LOCAL_MACHINE_VALUE = -2147483646;
        public const int HKEY_USERS_VALUE = -2147483645;
        /// <summary>
        /// The step from -2147483645 to -2147483643 skips one handle value, which no constant here
        /// names.
        /// </summary>
        public const int HKEY_CURRENT_CONFIG_VALUE = -2147483643;

        /// <summary>
        /// One font name with three sizes; the choice between 13, 12 and 11 is left to the caller.
        /// </summary>
        public const string FONTNAME = "MS UI Gothic";
        public const int FONTSIZE = 13;
        public const int FONTSIZE_VISTA = 12;
        public const int FONTSIZE_LINUX = 11;

        // OS_VALUE
        public const string OS_VALUE_WINDOWS = "windows";
        /// <summary>
        /// Lowercase, so they compare equal only to lowercase text.
        /// </summary>
        public const string OS_VALUE_UNIX = "unix";

        /// <summary>
        /// Lowercase architecture labels. "wow64" is a third value alongside the two bit-width
        /// labels.
        /// </summary>
        public const string WINDOWS_32BIT = "x32";
        public const string WINDOWS_64BIT = "x64";
        public const string WINDOWS_WOW64 = "wow64";

        /// <summary>
        /// Capitalised, unlike OS_VALUE_UNIX, so it is not interchangeable with it.
        /// </summary>
        public const string LINUX = "Linux";

        // ファイル出力用タグ
        public const string OUTPUT_TAGNAME_XML = "<?xml version=\"1.0\" encoding=\"UTF-8\" ?>";
        /// <summary>
        /// The declaration above names UTF-8, so the report must be written with UTF-8 encoding or
        /// the declared and actual encodings disagree. The AssessmentReport fragments that follow
        /// form one opening tag only when joined in numeric order, _STR first and then 1 to 21.
        /// </summary>
        public const string OUTPUT_TAGNAME_ASSESSMENTREPORT_STR = "<AssessmentReport ";
        /// <summary>
        /// Fragments 1 to 8 are namespace and xsi declarations. Each ends with a space so that
        /// joining them keeps the attributes separated.
        /// </summary>
        public const string OUTPUT_TAGNAME_ASSESSMENTREPORT1 = "xmlns=\"http://metadata.dod.mil/mdr/ns/netops/shared_data/assessment_report/0.41\" ";
        public const string OUTPUT_TAGNAME_ASSESSMENTREPORT2 = "xmlns:assessment_report=\"http://metadata.dod.mil/mdr/ns/netops/shared_data/assessment_report/0.41\" ";
        public const string OUTPUT_TAGNAME_ASSESSMENTREPORT3 = "xmlns:assessment=\"http://metadata.dod.mil/mdr/ns/netops/shared_data/assessment/0.41\" ";
        public const string OUTPUT_TAGNAME_ASSESSMENTREPORT4 = "xmlns:device=\"http://metadata.dod.mil/mdr/ns/netops/shared_data/device/0.41\" ";
        public const string OUTPUT_TAGNAME_ASSESSMENTREPORT5 = "xmlns:geoloc=\"http://metadata.dod.mil/mdr/ns/netops/shared_data/geolocation/0.41\" ";
        public const string OUTPUT_TAGNAME_ASSESSMENTREPORT6 = "xmlns:cndc=\"http://metadata.dod.mil/mdr/ns/netops/net_defense/cnd-core/0.41\" ";
        public const string OUTPUT_TAGNAME_ASSESSMENTREPORT7 = "xmlns:cdf=\"http://checklists.nist.gov/xccdf/1.1\" ";
        public const string OUTPUT_TAGNAME_ASSESSMENTREPORT8 = "xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" ";
        /// <summary>
        /// Fragment 9 opens the schemaLocation attribute with a quote, and fragments 9 to 20
        /// alternate namespace and schema file, each pair separated by the trailing spaces.
        /// </summary>
        public const string OUTPUT_TAGNAME_ASSESSMENTREPORT9 = "xsi:schemaLocation=\"http://metadata.dod.mil/mdr/ns/netops/shared_data/assessment_report/0.41 ";
        public const string OUTPUT_TAGNAME_ASSESSMENTREPORT10 = "assessment_report.xsd ";
        public const string OUTPUT_TAGNAME_ASSESSMENTREPORT11 = "http://metadata.dod.mil/mdr/ns/netops/shared_data/assessment/0.41 ";
        public const string OUTPUT_TAGNAME_ASSESSMENTREPORT12 = "assessment.xsd ";
        public const string OUTPUT_TAGNAME_ASSESSMENTREPORT13 = "http://metadata.dod.mil/mdr/ns/netops/shared_data/device/0.41 ";
        public const string OUTPUT_TAGNAME_ASSESSMENTREPORT14 = "device_record.xsd ";
        public const string OUTPUT_TAGNAME_ASSESSMENTREPORT15 = "http://metadata.dod.mil/mdr/ns/netops/shared_data/geolocation/0.41 ";
        public const string OUTPUT_TAGNAME_ASSESSMENTREPORT16 = "geolocation.xsd ";
        public const string OUTPUT_TAGNAME_ASSESSMENTREPORT17 = "http://metadata.dod.mil/mdr/ns/netops/net_defense/cnd-core/0.41 ";
        public const string OUTPUT_TAGNAME_ASSESSMENTREPORT18 = "cnd-core.xsd ";
        public const string OUTPUT_TAGNAME_ASSESSMENTREPORT19 = "http://checklists.nist.gov/xccdf/1.1 ";
        /// <summary>
        /// Fragment 20 ends the schema list and closes the attribute's quote, and fragment 21 then
        /// closes the start tag. Leaving out either one makes the tag malformed.
        /// </summary>
        public const string OUTPUT_TAGNAME_ASSESSMENTREPORT20 = "xccdf-1.1.4.xsd\"";
        public const string OUTPUT_TAGNAME_ASSESSMENTREPORT21 = ">";

        /// <summary>
        /// Opening and closing fragments are paired by _STR and _END suffixes, and each _END must
        /// be emitted in reverse order of its _STR for the elements to nest.
        /// </summary>
        public const string OUTPUT_TAGNAME_ASSESSMENTREPORT_END = "</AssessmentReport>";
        public const string OUTPUT_TAGNAME_REPORTOBJECT_STR = "<reportObject>";
        public const string OUTPUT_TAGNAME_REPORTOBJECT_END = "</reportObject>";
        public const string OUTPUT_TAGNAME_DEVICE_STR = "<device>";
        public const string OUTPUT_TAGNAME_DEVICE_END = "</device>";
        /// <summary>
        /// Built as DEVICE_ID_STR + timestamp + DEVICE_ID_STR2 + identifier + DEVICE_ID_END. The
        /// timestamp sits inside attribute quotes, so any '"', '&lt;' or '&amp;' in it must be
        /// escaped by the caller.
        /// </summary>
        public const string OUTPUT_TAGNAME_DEVICE_ID_STR = "<device:device_ID timestamp=\"";
        public const string OUTPUT_TAGNAME_DEVICE_ID_STR2 = "\" version=\"v3\">";
        public const string OUTPUT_TAGNAME_DEVICE_ID_END = "</device:device_ID>";
        public const string OUTPUT_TAGNAME_RESOURCE_STR = "<cndc:resource>";
        /// <summary>
        /// Fixed element text placed between the resource start and end fragments.
        /// </summary>
        public const string OUTPUT_TAGNAME_RESOURCE_VALUE = "https://jvndb.jvn.jp/apis/velrivan/";
        public const string OUTPUT_TAGNAME_RESOURCE_END = "</cndc:resource>";
        public const string OUTPUT_TAGNAME_RECORD_IDENTIFIER_STR = "<cndc:record_identifier>";
        public const string OUTPUT_TAGNAME_RECORD_IDENTIFIER_END = "</cndc:record_identifier>";
        public const string OUTPUT_TAGNAME_SCAP_RESULTS_STR = "<device:scap_results>";
        public const string OUTPUT_TAGNAME_SCAP_RESULTS_END = "</device:scap_results>";
        public const string OUTPUT_TAGNAME_XCCDF_RESULTS_STR = "<assessment:xccdf_results>";
        public const string OUTPUT_TAGNAME_XCCDF_RESULTS_END = "</assessment:xccdf_results>";
        /// <summary>
        /// Assembled as STR + end time + STR2 + id + STR3, which leaves both values inside quoted
        /// attributes. The caller must escape them as for the device ID.
        /// </summary>
        public const string OUTPUT_TAGNAME_TESTRESULT_STR = "<assessment:TestResult end-time=\"";
        public const string OUTPUT_TAGNAME_TESTRESULT_STR2 = "\" id=\"";
        public const string OUTPUT_TAGNAME_TESTRESULT_STR3 = "\">";
        public const string OUTPUT_TAGNAME_TESTRESULT_END = "</assessment:TestResult>";
        public const string OUTPUT_TAGNAME_TITLE_STR = "<cdf:title>";
        public const string OUTPUT_TAGNAME_TITLE_VALUE = "VelriVan Checklist Results";
        public const string OUTPUT_TAGNAME_TITLE_END = "</cdf:title>";
        public const string OUTPUT_TAGNAME_ORGANIZATION_STR = "<cdf:organization>";
        /// <summary>
        /// Fixed text written between the organization start and end fragments.
        /// </summary>
        public const string OUTPUT_TAGNAME_ORGANIZATION_VALUE = "Example Standards Organization";
        public const string OUTPUT_TAGNAME_ORGANIZATION_END = "</cdf:organization>";
        /// <summary>
        /// Self-closing element, so it has no matching _END fragment.
        /// </summary>
        public const string OUTPUT_TAGNAME_TARGET_STR_END = "<cdf:target />";
        public const string OUTPUT_TAGNAME_TARGET_FACTS_STR = "<cdf:target-facts>";
        public const string OUTPUT_TAGNAME_TARGET_FACTS_END = "</cdf:target-facts>";
        /// <summary>
        /// The cpe and cce facts differ only in the name attribute, and both close with the same
        /// "&lt;/cdf:fact&gt;" text.
        /// </summary>
        public const string OUTPUT_TAGNAME_FACT_CPE_STR = "<cdf:fact name=\"cpe\" type=\"string\">";
        public const string OUTPUT_TAGNAME_FACT_CPE_END = "</cdf:fact>";
        public const string OUTPUT_TAGNAME_FACT_CCE_STR = "<cdf:fact name=\"cce\" type=\"string\">";
        public const string OUTPUT_TAGNAME_FACT_CCE_END = "</cdf:fact>";
        /// <summary>
        /// set-value follows the same pattern: STR + idref + STR2, then the value, then END. The
        /// idref is placed inside quotes.
        /// </summary>
        public const string OUTPUT_TAGNAME_SET_VALUE_STR = "<cdf:set-value idref=\"";
        public const string OUTPUT_TAGNAME_SET_VALUE_STR2 = "\">";
        public const string OUTPUT_TAGNAME_SET_VALUE_END = "</cdf:set-value>";
        /// <summary>
        /// rule-result is built the same way, with the idref inside quotes, before its nested
        /// result and ident elements.
        /// </summary>
        public const string OUTPUT_TAGNAME_RULE_RESULT_STR = "<cdf:rule-result idref=\"";
        public const string OUTPUT_TAGNAME_RULE_RESULT_STR2 = "\">";
        public const string OUTPUT_TAGNAME_RULE_RESULT_END = "</cdf:rule-result>";
        /// <summary>
        /// Holds the same closing quote and bracket as the STR2 and STR3 fragments above.
        /// </summary>
        public const string OUTPUT_TAGNAME_xxxxxxx2 = "\">";
        public const string OUTPUT_TAGNAME_RESULT_STR = "<cdf:result>";
        public const string OUTPUT_TAGNAME_RESULT_END = "</cdf:result>";
        /// <summary>
        /// IDENT_STR is left open and IDENT_VALUE adds the system attribute and closes the start
        /// tag, so both are needed before the ident text.
        /// </summary>
        public const string OUTPUT_TAGNAME_IDENT_STR = "<cdf:ident ";
        public const string OUTPUT_TAGNAME_IDENT_VALUE = "system=\"https://jvndb.jvn.jp/apis/velrivan/\">";
        public const string OUTPUT_TAGNAME_IDENT_END = "</cdf:ident>";
        /// <summary>
        /// The severity attribute is fixed, so every message written with this fragment carries the
        /// same severity.
        /// </summary>
        public const string OUTPUT_TAGNAME_MESSAGE_STR = "<cdf:message severity=\"info\">";
        public const string OUTPUT_TAGNAME_MESSAGE_END = "</cdf:message>";
        public const string OUTPUT_TAGNAME_SCORE_STR = "<cdf:score>";
        /// <summary>
        /// The score written between these fragments is the constant "0".
        /// </summary>
        public const string OUTPUT_TAGNAME_SCORE_VALUE = "0";
        public const string OUTPUT_TAGNAME_SCORE_END = "</cdf:score>";

        // 出力内容
        public const string OUTPUT_INDENT2 = "  ";

        // CSVヘッダ用文字列
        public const string CSV_HEAD_HOSTNAME = "ホスト名";
        /// <summary>
        /// Header texts are Japanese, so the CSV must be written in an encoding that can represent
        /// them. OUTPUT_INDENT2 above is two spaces, used as one indentation step.
        /// </summary>
        public const string CSV_HEAD_ADDINFO = "付加情報";
        public const string CSV_HEAD_PARAMETA = "パラメタ";
    }
}
