/*
 * Holds a CSV import/export profile: delimiter, decimal character, encoding, date format, file
 * naming, and a list that maps CSV headers to internal fields. The constructor copies defaults
 * from the app's import/export settings, then InitMapping picks a predefined mapping and scope
 * from the profile type. GetTransportType and SetTransportType convert to and from
 * CSVProfileTransportType, which keeps only the header and InternValueID of each mapping. On
 * import, full mappings are rebuilt by looking those IDs up in the item or order field list.
 * CSVColumnType stores variation values column by column, and CSVLogType collects the log lines
 * and last status for one processed file.
 */
using System.Globalization;
using System.IO;
using System.Text;
using rensatro.Services;
using static rensatro.Services.CSV.CSVEngine;
using Newtonsoft.Json;

namespace rensatro.Models.CSV;

/// <summary>
/// Defines a CSV import/export profile with its column mapping
/// and its file settings.
/// </summary>
[Serializable]
public class RensatroCSVProfileType
{
  public string? ProfileID { get; set; }
  public string? ProfileName { get; set; }
  public string? Description { get; set; }
  public CSVProfileTypeCodeType ProfileType { get; set; }
  public List<CSVMappingType>? Mapping { get; set; }
  public string? Delimiter { get; set; }
  public string? ListSplitChar { get; set; }
  public CSVDecimalCharCodeType DecimalChar { get; set; }
  public CSVFileEncodingCodeType FileEncoding { get; set; }
  public string? DateFormat { get; set; }
  public CSVSpecificTypeCodeType ProfileSpecific { get; set; }
  public bool IsPredefined { get; set; }
  public string? FileName { get; set; }
  public string? FileDateTimeFormat { get; set; }
  public string? SavePath { get; set; }
  public string? ItemSpecificPrefix { get; set; }
  public ItemStatusCodeType DefaultItemStatus { get; set; }
  public ItemActionCodeType DefaultItemAction { get; set; }

  /// <summary>
  /// Defaults are read from the settings once, here, so later changes to the settings do not reach
  /// profiles that already exist. InitMapping runs last because it sets Mapping, IsPredefined,
  /// ProfileSpecific and, for two types, ItemSpecificPrefix.
  /// </summary>
  public RensatroCSVProfileType(CSVProfileTypeCodeType type)
  {
    ProfileID = Guid.NewGuid().ToString();
    ProfileType = type;
    Delimiter = Services.SettingsHelper.Settings.ImportExportSettings.CsvDefaultDelimiter;
    DecimalChar = Services.SettingsHelper.Settings.ImportExportSettings.CsvDefaultDecimalChar;
    DateFormat = Services.SettingsHelper.Settings.ImportExportSettings.CsvDefaultValueDateFormat;
    FileEncoding = Services.SettingsHelper.Settings.ImportExportSettings.CSVDefaultFileEncoding;
    ListSplitChar = Services.SettingsHelper.Settings.ImportExportSettings.CsvDefaultListSplitChar;
    FileName = Services.SettingsHelper.Settings.ImportExportSettings.FileNameValue;
    FileDateTimeFormat = Services.SettingsHelper.Settings.ImportExportSettings.FileDateTimeValue;
    SavePath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
    DefaultItemStatus = ItemStatusCodeType.Draft;
    DefaultItemAction = ItemActionCodeType.Add;
    InitMapping(type);
  }

  /// <summary>
  /// Only RensatroItem and EbayCSVManagerFormat set ItemSpecificPrefix to "C:". The other cases
  /// leave it as it was. Any type without a case, such as Custom, gets an empty, non-predefined
  /// mapping with Item scope.
  /// </summary>
  public void InitMapping(CSVProfileTypeCodeType type)
  {
    switch (type)
    {
      case CSVProfileTypeCodeType.RensatroItem:
        Mapping = ProfileMapping.GetRensatroItemMapping();
        ItemSpecificPrefix = "C:";
        IsPredefined = true;
        ProfileSpecific = CSVSpecificTypeCodeType.Item;
        break;
      case CSVProfileTypeCodeType.EbayCSVManagerFormat:
        Mapping = ProfileMapping.GetEbayCSVManagerMapping();
        ItemSpecificPrefix = "C:";
        IsPredefined = true;
        ProfileSpecific = CSVSpecificTypeCodeType.Item;
        break;
      case CSVProfileTypeCodeType.Inventory:
        Mapping = ProfileMapping.GetInventoryMapping();
        IsPredefined = true;
        ProfileSpecific = CSVSpecificTypeCodeType.Item;
        break;
      case CSVProfileTypeCodeType.VehicleCompatibility:
        Mapping = ProfileMapping.GetVehicleCompatibilityMapping();
        IsPredefined = true;
        ProfileSpecific = CSVSpecificTypeCodeType.Item;
        break;
      case CSVProfileTypeCodeType.RensatroOrder:
        Mapping = ProfileMapping.GetRensatroOrderMapping();
        IsPredefined = true;
        ProfileSpecific = CSVSpecificTypeCodeType.Order;
        break;
      case CSVProfileTypeCodeType.CompleteSale:
        Mapping = ProfileMapping.GetCompleteSaleMapping();
        IsPredefined = true;
        ProfileSpecific = CSVSpecificTypeCodeType.Order;
        break;
      case CSVProfileTypeCodeType.Shippinglabel:
        Mapping = ProfileMapping.GetShippinglabelMapping();
        IsPredefined = true;
        ProfileSpecific = CSVSpecificTypeCodeType.Shippinglabel;
        break;
      default:
        Mapping = new List<CSVMappingType>();
        IsPredefined = false;
        ProfileSpecific = CSVSpecificTypeCodeType.Item;
        break;
    }
  }

  /// <summary>
  /// Comma selects German number formatting, where the decimal separator is a comma, so "12,5"
  /// reads as 12.5. Every other value uses the invariant culture with a point.
  /// </summary>
  public CultureInfo GetCultureInfo() => DecimalChar switch {
    CSVDecimalCharCodeType.Comma => CultureInfo.GetCultureInfo("de-DE"),
    _ => CultureInfo.InvariantCulture
  };

  /// <summary>
  /// Gives the profile a new ID and marks it as custom. Name, mapping and file settings are left
  /// untouched.
  /// </summary>
  public void Reset()
  {
    ProfileID = Guid.NewGuid().ToString();
    IsPredefined = false;
    ProfileType = CSVProfileTypeCodeType.Custom;
  }

  /// <summary>
  /// The settings helper builds the name from the FileName pattern, the date-time format and the
  /// scope name, such as "Item" or "Order".
  /// </summary>
  public string GetFilePath() => Services.SettingsHelper.Settings.ImportExportSettings.GetConvertedFileName(FileName,
    FileDateTimeFormat, ProfileSpecific.ToString());

  public Encoding GetEncoding() => Services.SettingsHelper.Settings.ImportExportSettings.GetFileEncoding(FileEncoding);

  public CSVProfileTransportType GetTransportType()
  {
    // The export always writes Custom as the type and carries no ProfileID, IsPredefined,
    // SavePath, DefaultItemStatus or DefaultItemAction. Mapping starts as an empty list, so a null
    // or empty source mapping exports as an empty list, not null.
    CSVProfileTransportType profile = new()
    {
      ProfileName = ProfileName,
      Description = Description,
      ProfileType = CSVProfileTypeCodeType.Custom,
      Delimiter = Delimiter,
      ListSplitChar = ListSplitChar,
      DecimalChar = DecimalChar,
      FileEncoding = FileEncoding,
      DateFormat = DateFormat,
      ProfileSpecific = ProfileSpecific,
      FileName = FileName,
      FileDateTimeFormat = FileDateTimeFormat,
      ItemSpecificPrefix = ItemSpecificPrefix,
      Mapping = new List<CSVMappingTransportType>()
    };
    if (Mapping is {Count: > 0}) {
      Mapping.ForEach(x => {
        profile.Mapping.Add(
          new CSVMappingTransportType(x.CSVHeaderField, x.InternValueID));
      });
    }

    return profile;
  }
  
  public void SetTransportType(CSVProfileTransportType profile) {
    // Reset runs first so the imported profile gets its own ID and is not marked predefined.
    Reset();
    ProfileName = profile.ProfileName;
    Description = profile.Description;
    // Replaces the Custom type that Reset set with the type stored in the file. Files written by
    // GetTransportType always hold Custom.
    ProfileType = profile.ProfileType;
    Delimiter = profile.Delimiter;
    ListSplitChar = profile.ListSplitChar;
    DecimalChar = profile.DecimalChar;
    FileEncoding = profile.FileEncoding;
    DateFormat = profile.DateFormat;
    ProfileSpecific = profile.ProfileSpecific;
    FileName = profile.FileName;
    FileDateTimeFormat = profile.FileDateTimeFormat;
    ItemSpecificPrefix = profile.ItemSpecificPrefix;

    Mapping = new List<CSVMappingType>();
    
    // Entries are matched against the known field list by InternValueID, and unknown IDs are
    // dropped. A Shippinglabel scope maps order fields.
    if (profile.Mapping is { Count: > 0 }) {
      // Stays null for any scope other than Item, Order or Shippinglabel, and Mapping then stays
      // empty.
      List<CSVMappingType> fields = null;
      if (ProfileSpecific == CSVSpecificTypeCodeType.Item)
        fields = ProfileMapping.GetItemFields();
      else if (ProfileSpecific == CSVSpecificTypeCodeType.Order || ProfileSpecific == CSVSpecificTypeCodeType.Shippinglabel)
        fields = ProfileMapping.GetOrderFields();
      if (fields != null) {
        profile.Mapping.ForEach(x => {
          // If the file repeats an InternValueID, the same field object is found again. The later
          // header overwrites the earlier one, and the object is added to Mapping twice.
          CSVMappingType field =
            fields.FirstOrDefault(f =>
              f.InternValueID == x.InternValueID);
          if (field != null) {
            // Only the header comes from the file. DisplayName and IsIdentifier come from the
            // known field definition.
            field.CSVHeaderField = x.CSVHeaderField;
            Mapping.Add(field);
          }
        });
      }
    }
  }
}

/// <summary>
/// Maps a CSV header field to an internally defined value.
/// </summary>
[Serializable]
public class CSVMappingType
{
  public string CSVHeaderField { get; set; }
  // Maps to the internal defined CSVHeaderValues
  public string InternValueID { get; set; }
  public string DisplayName { get; set; }
  public bool IsIdentifier { get; set; }
  // used to set the checkbox visible.
  // The field is not stored anywhere
  [JsonIgnore] 
  public bool IsChecked { get; set; }

  /// <summary>
  /// CSVHeaderField gets no initial value and stays null until it is set.
  /// </summary>
  public CSVMappingType()
  {
    InternValueID = string.Empty;
    DisplayName = string.Empty;
  }
}

public class CSVVariationType
{
  public CSVVariationType()
  {
    Columns = new List<CSVColumnType>();
  }

  public List<CSVColumnType> Columns { get; set; }
  public bool ImportImages { get; set; }
  public bool UseCurrentQuantity { get; set; }
  public string Path { get; set; }
}

/// <summary>
/// The CSVColumnType is use to develop a "column view"
/// of the variaitons.
/// </summary>
public class CSVColumnType {
  public CSVColumnType() {
    Values = new List<object>();
  }
  public CSVColumnType(string header) {
    Header = header;
    Values = new List<object>();
  }
  /// <summary>
  /// Every slot holds the same defaultValue object. For example, ("Color", 3, "") gives Values =
  /// ["", "", ""]. A count of zero or less leaves Values empty.
  /// </summary>
  public CSVColumnType(string header, int valueCount, object defaultValue) {
    Header = header;
    Values = new List<object>();

    if (valueCount <= 0) return;
    for (int i = 0; i < valueCount; i++)
      Values.Add(defaultValue);
  }
  public string Header { get; set; }
  public List<object> Values { get; set; }
}

/// <summary>
/// Special transport class to use if you wanna export a specific CSV profile as a .json file.
/// You can send the profile to other users and work with it on another instance of the Software.
/// </summary>
[Serializable]
public class CSVProfileTransportType
{
  /// <summary>
  /// Created is the local time when the object is built, so an export stamps the moment
  /// GetTransportType runs.
  /// </summary>
  public CSVProfileTransportType()
  {
    Version = "1.0.0";
    Created = DateTime.Now;
  }
  public string Version { get; private set; }
  public DateTime Created { get; set; }
  public string ProfileName { get; set; }
  public string Description { get; set; }
  public CSVProfileTypeCodeType ProfileType { get; set; }
  public List<CSVMappingTransportType> Mapping { get; set; }
  public string Delimiter { get; set; }
  public string ListSplitChar { get; set; }
  public CSVDecimalCharCodeType DecimalChar { get; set; }
  public CSVFileEncodingCodeType FileEncoding { get; set; }
  public string DateFormat { get; set; }
  public CSVSpecificTypeCodeType ProfileSpecific { get; set; }
  public string FileName { get; set; }
  public string FileDateTimeFormat { get; set; }
  public string ItemSpecificPrefix { get; set; }
}

/// <summary>
/// Is used by the CSVProfileTransportType.
/// </summary>
[Serializable]
public class CSVMappingTransportType {
  public string CSVHeaderField { get; set; }
  public string InternValueID { get; set; }

  /// <summary>
  /// This is the only constructor, so each mapping entry is built from a header and an internal ID.
  /// </summary>
  public CSVMappingTransportType(string header, string intern) {
    CSVHeaderField = header;
    InternValueID = intern;
  }
}

/// <summary>
/// This class should maintain the logging of each CSV profile.
/// </summary>
[Serializable]
public class CSVLogType
{
  public string ProfileName { get; set; }
  public string FilePath { get; set; }
  public string FileName { get; set; }
  public List<string> Logs { get; set; }
  public DateTime Created { get; set; }
  public MessageStatusCodeType ProcessStatus { get; set; }
  public CSVEngineOperatorCodeType OperatorType { get; set; }

  /// <summary>
  /// FileName is the last segment of the path, so "C:\out\items.csv" gives "items.csv".
  /// ProcessStatus keeps its enum default until a status is logged.
  /// </summary>
  public CSVLogType(string path, CSVEngineOperatorCodeType op)
  {
    FilePath = path;
    OperatorType = op;
    Logs = new List<string>();
    FileName = Path.GetFileName(FilePath);
    Created = DateTime.Now;
  }

  public void AddLogEntry(string log)
  {
    Logs.Add(log);
  }

  /// <summary>
  /// Each call overwrites ProcessStatus, so the last status logged is the one the log keeps.
  /// </summary>
  public void AddLogEntry(string log, MessageStatusCodeType status)
  {
    Logs.Add(log);
    ProcessStatus = status;
  }
}
