/*
 * Turns listing formats, upload-queue states, shipping types, CSV item actions, schedule
 * intervals, customs and document codes and language lists into WPF display content: MahApps
 * icons, a progress ring, or localized text. Each converter is a field-less IValueConverter meant
 * for one-way bindings. Each Convert turns the incoming value into a string, or an int for
 * shipping, and switches on it. Text comes from FindResource, brought in by the static import of
 * ManageData. Values that match no case fall to a default branch, and each Convert body sits in a
 * try/catch that returns a fallback instead of letting the exception reach the binding. Two
 * converters instead read Syncfusion grid summary rows and build a one-line totals string.
 */
using rensatro.Models.Ebay.Trading;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using MahApps.Metro.IconPacks;
using Syncfusion.Data;
using System.Windows;
using static rensatro.Services.Data.ManageData;

namespace rensatro.Services.Converter
{
    /// <summary>
    /// Maps an eBay listing type, given either as its name string or as a ListingTypeCodeType enum
    /// value, to an icon telling auctions apart from fixed-price listings.
    /// </summary>
    public class SellingFormatToIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // A non-string value yields null here, so only strings and the enum checked next
                // can reach a named case; anything else falls to the default branch.
                string input = value as string;

                // The enum is reduced to its member name so that the same string cases cover both
                // input forms.
                if (value is ListingTypeCodeType)
                {
                    input = ((ListingTypeCodeType)value).ToString();
                }

                // A null input matches no case label and goes to default, so an empty cell shows
                // no icon.
                switch (input)
                {
                    case "Chinese":
                        // A new control is built on every call because a WPF element can have only
                        // one visual parent, so one shared instance could not appear in several
                        // grid rows at once.
                        return new PackIconMaterial()
                        {

                            Kind = (PackIconMaterialKind)3475,
                            Foreground = System.Windows.Media.Brushes.Gray,
                            Background = System.Windows.Media.Brushes.Transparent,
                            HorizontalAlignment = HorizontalAlignment.Left,
                            ToolTip = FindResource("auction"),
                            Cursor = Cursors.Help,
                        };

                    // Both fixed-price listing types share one icon and one tooltip.
                    case "FixedPriceItem":
                    case "StoresFixedPrice":
                        return new PackIconMaterial()
                        {
                            Kind = (PackIconMaterialKind)758,
                            Foreground = System.Windows.Media.Brushes.Gray,
                            Background = System.Windows.Media.Brushes.Transparent,
                            HorizontalAlignment = HorizontalAlignment.Left,
                            ToolTip = FindResource("fixedpriceitem"),
                            Cursor = Cursors.Help,
                        };

                    // Unknown listing types return null, which leaves the cell empty.
                    default:
                        return null;
                }
            }
            catch (Exception)
            {
                // If building an icon throws, the fixed-price icon is returned rather than null,
                // so the cell still shows an icon.
                return new PackIconMaterial()
                {
                    Kind = (PackIconMaterialKind)758,
                    Foreground = System.Windows.Media.Brushes.Gray,
                    Background = System.Windows.Media.Brushes.Transparent,
                    HorizontalAlignment = HorizontalAlignment.Left,
                    ToolTip = FindResource("fixedpriceitem"),
                    Cursor = Cursors.Help,
                };
            }
        }

        /// <summary>
        /// Conversion is one-way; a binding that tries to write a value back gets this exception.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Maps an upload-queue status, by its name, to an icon whose color and opacity tell the state,
    /// or to a spinning ring while the item is being processed.
    /// </summary>
    public class QueueStatusToIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // A null value makes ToString throw, and the catch turns that into null. Enum
                // values and strings both work because matching is done on the name.
                switch (value.ToString())
                {
                    // None and Pending share one gray icon at opacity 0.2, so items still waiting
                    // for upload stay faded in the list.
                    case "None":
                    case "Pending":
                        return new PackIconMaterial()
                        {
                            Kind = (PackIconMaterialKind)1837,
                            Foreground = System.Windows.Media.Brushes.Gray,
                            Background = System.Windows.Media.Brushes.Transparent,
                            HorizontalAlignment = HorizontalAlignment.Left,
                            ToolTip = FindResource("waitingforupload"),
                            Opacity = 0.2,
                            Cursor = Cursors.Help,
                        };

                    // Error and Warning use the same icon kind and differ only in brush (red
                    // versus orange) and tooltip.
                    case "Error":
                        return new PackIconMaterial()
                        {
                            Kind = (PackIconMaterialKind)192,
                            Foreground = System.Windows.Media.Brushes.Red,
                            Background = System.Windows.Media.Brushes.Transparent,
                            HorizontalAlignment = HorizontalAlignment.Left,
                            ToolTip = FindResource("erroroccuredduringupload"),
                            Cursor = Cursors.Help,
                        };

                    case "Warning":
                        return new PackIconMaterial()
                        {
                            Kind = (PackIconMaterialKind)192,
                            Foreground = System.Windows.Media.Brushes.Orange,
                            Background = System.Windows.Media.Brushes.Transparent,
                            HorizontalAlignment = HorizontalAlignment.Left,
                            ToolTip = FindResource("warningoccuredduringupload"),
                            Cursor = Cursors.Help,
                        };

                    // Success and Checked are both green but use different icon kinds, so an
                    // uploaded item can be told apart from one that only passed validation.
                    case "Success":
                        return new PackIconMaterial()
                        {
                            Kind = (PackIconMaterialKind)1670,
                            Foreground = System.Windows.Media.Brushes.Green,
                            Background = System.Windows.Media.Brushes.Transparent,
                            HorizontalAlignment = HorizontalAlignment.Left,
                            ToolTip = FindResource("uploadsuccesstext"),
                            Cursor = Cursors.Help,
                        };

                    case "Checked":
                        return new PackIconMaterial()
                        {
                            Kind = (PackIconMaterialKind)1650,
                            Foreground = System.Windows.Media.Brushes.Green,
                            Background = System.Windows.Media.Brushes.Transparent,
                            HorizontalAlignment = HorizontalAlignment.Left,
                            ToolTip = FindResource("itemsuccessfullyvalidated"),
                            Cursor = Cursors.Help,
                        };

                    // Running returns a ProgressRing instead of a static icon, so the cell
                    // animates while the item is processed.
                    case "Running":
                        return new MahApps.Metro.Controls.ProgressRing()
                        {
                            Foreground = SettingsHelper.Settings.GlobalSettings.DarkMode ? System.Windows.Media.Brushes.White : System.Windows.Application.Current.Resources["MahApps.Brushes.Accent"] as Brush,
                            Cursor = Cursors.Help,
                            Height = 20,
                            Width = 20,
                            ToolTip = FindResource("itemisprocessed"),
                        };

                    // Any other status shows nothing.
                    default:
                        return null;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Maps a numeric shipping type to an icon: 1 flat, 2 calculated, 3 pickup only. Every other
    /// input gets a red fallback icon with the no-international-shipping tooltip.
    /// </summary>
    public class ShippingTypeToIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                int shippingType;
                // The value is parsed from its string form, so a boxed int 2 or the string "2"
                // both end up as 2. A null value, or text such as "abc", skips the switch.
                if (value != null && int.TryParse(value.ToString(), out shippingType))
                {
                    switch (shippingType)
                    {
                        case 1:
                            // Flat shipping is the one case sized explicitly, at 14 by 14.
                            return new PackIconMaterial()
                            {
                                Kind = (PackIconMaterialKind)5056,
                                Foreground = System.Windows.Media.Brushes.Green,
                                Background = System.Windows.Media.Brushes.Transparent,
                                Width = 14,
                                Height = 14,
                                HorizontalAlignment = HorizontalAlignment.Left,
                                ToolTip = FindResource("flatshipping"),
                                Cursor = Cursors.Help,
                            };
                        case 2:
                            return new PackIconMaterial()
                            {
                                Kind = (PackIconMaterialKind)1249,
                                Foreground = System.Windows.Media.Brushes.DarkBlue,
                                Background = System.Windows.Media.Brushes.Transparent,
                                HorizontalAlignment = HorizontalAlignment.Left,
                                ToolTip = FindResource("calcshipping"),
                                Cursor = Cursors.Help,
                            };

                        case 3:
                            return new PackIconMaterial()
                            {
                                Kind = (PackIconMaterialKind)3760,
                                Foreground = System.Windows.Media.Brushes.DarkOrange,
                                Background = System.Windows.Media.Brushes.Transparent,
                                HorizontalAlignment = HorizontalAlignment.Left,
                                ToolTip = FindResource("pickuponly"),
                                Cursor = Cursors.Help,
                            };
                    }
                }
                // Reached for null, unparsable input and integers outside 1 to 3. For example, 0
                // or 4 parse but match no case, so they also get this 13 by 13 red icon at opacity
                // 0.8.
                return new PackIconMaterial()
                {
                    Kind = (PackIconMaterialKind)6811,
                    Foreground = System.Windows.Media.Brushes.Red,
                    Width = 13,
                    Height = 13,
                    Opacity = 0.8,
                    Background = System.Windows.Media.Brushes.Transparent,
                    HorizontalAlignment = HorizontalAlignment.Left,
                    ToolTip = FindResource("nointernationalshipping"),
                    Cursor = Cursors.Help,
                };

            }
            catch (Exception)
            {
                // Only an exception from building a control leads here; bad input is already
                // handled by the fallback icon above.
                return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
    /// <summary>
    /// Turns a CSV item action name into its localized description looked up under
    /// ItemAction.&lt;name&gt;.Information.
    /// </summary>
    public class CSVItemActionToDisplayNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // The null-conditional call lets a null value reach the default branch instead of
                // throwing.
                switch (value?.ToString())
                {
                    case "Add":
                        return FindResource("ItemAction.Add.Information");

                    case "Revise":
                        return FindResource("ItemAction.Revise.Information");

                    case "PartialRevise":
                        return FindResource("ItemAction.PartialRevise.Information");

                    case "Relist":
                        return FindResource("ItemAction.Relist.Information");

                    case "End":
                        return FindResource("ItemAction.End.Information");

                    // Unknown actions, including null, show the localized "error" text rather than
                    // an empty string, unlike the other text converters in this file.
                    default:
                        return FindResource("error");
                }
            }
            catch (Exception)
            {
                return "";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Turns a schedule interval name into localized text; the "Always" interval is shown with the
    /// eachtimeitcloses resource.
    /// </summary>
    public class TimeIntervalToDisplayNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                switch (value?.ToString())
                {
                    case "EveryMinute":
                        return FindResource("everyminute");

                    case "Weekly":
                        return FindResource("weekly");

                    case "Monthly":
                        return FindResource("monthly");

                    case "Daily":
                        return FindResource("daily");

                    case "Hourly":
                        return FindResource("hourly");

                    case "Always":
                        return FindResource("eachtimeitcloses");

                    // Unknown or null intervals show an empty string.
                    default:
                        return "";
                }
            }
            catch (Exception)
            {
                return "";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Builds the footer text of the active-listings grid from a Syncfusion summary row, combining
    /// the summed inventory price and the summed available quantity.
    /// </summary>
    public class ActiveTableSummaryRowConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Values that are not summary rows, such as ordinary records, produce null so no
                // footer text appears.
                var summaryRecordEntry = value as SummaryRecordEntry;
                if (summaryRecordEntry == null)
                {
                    return null;
                }

                // The converter parameter must be an SfDataGrid or null; any other type makes this
                // cast throw, and the catch returns null.
                Syncfusion.UI.Xaml.Grid.SfDataGrid grid = (Syncfusion.UI.Xaml.Grid.SfDataGrid)parameter;

                object totalAvailableItemsValueObject;
                // The summary row must carry summaries named TotalPrice and ItemQuantity, each
                // with a "Sum" aggregate. A missing summary makes FirstOrDefault return null, and
                // the member access then throws into the catch. A missing "Sum" key returns null
                // directly.
                if (!summaryRecordEntry.SummaryValues.FirstOrDefault(x => x.Name == "TotalPrice").AggregateValues.TryGetValue("Sum", out totalAvailableItemsValueObject))
                {
                    return null;
                }

                // The as-cast yields null if the boxed sum is not a double. The ?. call then
                // produces null, which the interpolated string renders as nothing, leaving that
                // part of the text blank.
                var totalAvailableItemsValue = totalAvailableItemsValueObject as double?;

                object totalAmountOfItemsValueObject;
                if (!summaryRecordEntry.SummaryValues.FirstOrDefault(x => x.Name == "ItemQuantity").AggregateValues.TryGetValue("Sum", out totalAmountOfItemsValueObject))
                {
                    return null;
                }

                // Quantity sums must be boxed ints; a sum stored as any other numeric type leaves
                // the count blank in the output.
                var totalAmountOfItemsValue = totalAmountOfItemsValueObject as int?;

                // N2 and N0 use the current thread culture, not the culture argument. For example,
                // a price sum of 1234.5 and a quantity of 1500 give "1,234.50" and "1,500" under
                // en-US, each after its localized label.
                return $"Σ {FindResource("inventoryprice")}: {totalAvailableItemsValue?.ToString("N2")} | Σ {FindResource("available")}: {totalAmountOfItemsValue?.ToString("N0")}";

            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns null instead of throwing, unlike the other converters here.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }

    /// <summary>
    /// Builds the sold-items grid footer from the summed TotalPrice column only.
    /// </summary>
    public class SoldTableSummaryRowConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                var summaryRecordEntry = value as SummaryRecordEntry;
                if (summaryRecordEntry == null)
                {
                    return null;
                }

                Syncfusion.UI.Xaml.Grid.SfDataGrid grid = (Syncfusion.UI.Xaml.Grid.SfDataGrid)parameter;

                object totalRevenueValueObject;
                // As in the active-table converter, a missing TotalPrice summary throws into the
                // catch, and a missing "Sum" key returns null.
                if (!summaryRecordEntry.SummaryValues.FirstOrDefault(x => x.Name == "TotalPrice").AggregateValues.TryGetValue("Sum", out totalRevenueValueObject))
                {
                    return null;
                }

                var totalRevenue = totalRevenueValueObject as double?;
                // A sum of 99.9 appears as "99.90" after the localized total-price label. A sum
                // not boxed as a double leaves the number blank.
                return $"Σ {FindResource("totalprice")}: {totalRevenue?.ToString("N2")}";
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns null rather than throwing, so a write-back silently does nothing here.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }

    /// <summary>
    /// Turns a customs export category code into localized text; unknown and null codes show an
    /// empty string.
    /// </summary>
    public class CustomsExportTypeToDisplayNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                switch (value?.ToString())
                {
                    case "COMMERCIAL_GOODS":
                        return FindResource("commercialgoods");

                    case "DOCUMENT":
                        return FindResource("documents");

                    case "PRESENT":
                        return FindResource("present");

                    case "SAMPLE":
                        return FindResource("samplegoods");

                    case "RETURN_OF_GOODS":
                        return FindResource("returngoods");

                    case "OTHER":
                        return FindResource("others");

                    default:
                        return "";
                }
            }
            catch (Exception)
            {
                return "";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Turns a compliance document type code into localized text. Each code is used unchanged as
    /// its own resource key.
    /// </summary>
    public class DocumentTypeToDisplayNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                switch (value?.ToString())
                {
                    case "CERTIFICATE_OF_ANALYSIS":
                        return FindResource("CERTIFICATE_OF_ANALYSIS");

                    case "CERTIFICATE_OF_CONFORMITY":
                        return FindResource("CERTIFICATE_OF_CONFORMITY");

                    case "DECLARATION_OF_CONFORMITY":
                        return FindResource("DECLARATION_OF_CONFORMITY");

                    case "INSTRUCTIONS_FOR_USE":
                        return FindResource("INSTRUCTIONS_FOR_USE");

                    case "OTHER_SAFETY_DOCUMENTS":
                        return FindResource("OTHER_SAFETY_DOCUMENTS");

                    case "SAFETY_DATA_SHEET":
                        return FindResource("SAFETY_DATA_SHEET");

                    case "TROUBLE_SHOOTING_GUIDE":
                        return FindResource("TROUBLE_SHOOTING_GUIDE");

                    case "USER_GUIDE_OR_MANUAL":
                        return FindResource("USER_GUIDE_OR_MANUAL");

                    case "INSTALLATION_INSTRUCTIONS":
                        return FindResource("INSTALLATION_INSTRUCTIONS");

                    // Codes with no case here show an empty string, not the raw code.
                    default:
                        return "";
                }
            }
            catch (Exception)
            {
                return "";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Turns a list of language codes into one comma-separated string of localized language names.
    /// </summary>
    public class LanguageListToDisplayNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Only a List<string> is accepted. Other collection types, null and empty lists
                // all give an empty string.
                var languageList = value as List<string>;
                if (languageList != null && languageList.Count > 0)
                {
                    // Select is lazy, so the lookups run inside string.Join below; that is still
                    // within the try block, so a failing lookup is caught.
                    var displayNames = languageList.Select(language =>
                    {
                        switch (language)
                        {
                            case "ENGLISH":
                                return FindResource("english");

                            case "GERMAN":
                                return FindResource("german");

                            case "SPANISH":
                                return FindResource("spanish");

                            case "ITALIAN":
                                return FindResource("italian");

                            case "POLISH":
                                return FindResource("polish");

                            case "DUTCH":
                                return FindResource("dutch");

                            case "PORTUGESE":
                                return FindResource("portuguese");

                            case "FRENCH":
                                return FindResource("french");

                            case "OTHER":
                                return FindResource("other");

                            // Unrecognized codes get the same "other" text as the explicit OTHER
                            // code, so every entry still adds one name to the output.
                            default:
                                return FindResource("other");
                        }
                    });

                    // For example, ["GERMAN", "XX"] becomes the German label, then ", ", then the
                    // "other" label, in list order, with duplicates kept.
                    return string.Join(", ", displayNames);
                }

                return "";
            }
            catch (Exception)
            {
                return "";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Turns a document status code into localized text; unknown and null codes show an empty
    /// string.
    /// </summary>
    public class DocumentStatusCodeTypeToDisplayNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                switch (value?.ToString())
                {
                    case "SUBMITTED":
                        return FindResource("submitted");

                    case "ACCEPTED":
                        return FindResource("accepted");

                    case "REJECTED":
                        return FindResource("rejected");

                    case "PENDING_UPLOAD":
                        return FindResource("pendingupload");

                    case "EXPIRED":
                        return FindResource("expired");

                    default:
                        return "";

                }
            }
            catch (Exception)
            {
                return "";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
