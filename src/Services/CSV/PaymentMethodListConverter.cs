/*
 * Maps a CSV cell of payment method names, separated by ListSplitChar, to a list of
 * BuyerPaymentMethodCodeType. It writes such a list back as the names joined with the same
 * separator.
 */
using CsvHelper;
using CsvHelper.Configuration;
using CsvHelper.TypeConversion;
using rensatro.Models.Ebay.Trading;
using System;
using System.Collections.Generic;
using System.Linq;

namespace rensatro.Services.CSV
{
    public class PaymentMethodListConverter : ITypeConverter
    {
        public string ListSplitChar { get; set; }

        public PaymentMethodListConverter()
        {
            ListSplitChar = "|";
        }

        public PaymentMethodListConverter(string listSplitChar)
        {
            ListSplitChar = listSplitChar;
        }

        public object? ConvertFromString(string text, IReaderRow row, MemberMapData memberMapData)
        {
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }

            List<BuyerPaymentMethodCodeType> methods = new List<BuyerPaymentMethodCodeType>();

            foreach (var method in text.Split(ListSplitChar.First()))
            {
                // Enum.TryParse is case-sensitive here, so a name that doesn't match exactly is
                // dropped without an error; numeric text parses too.
                if(Enum.TryParse(method, out BuyerPaymentMethodCodeType methodCode))
                {
                    methods.Add(methodCode);
                }
            }

            // A cell with no recognizable name gives an empty list, unlike an empty cell, which
            // gives null.
            return methods;
        }

        public string ConvertToString(object value, IWriterRow row, MemberMapData memberMapData)
        {
            if (value is not List<BuyerPaymentMethodCodeType> list)
            {
                return "";
            }

            return string.Join(ListSplitChar, list);
        }

    }
}
