using System;
using System.Globalization;
using UnityEngine;

// Language and country codes, and the country flags: the sprites of Resources/Flags,
// each named by its country code ("00" is no country).
public static class CountryConverter
{
    public static Sprite[] flags = new Sprite[0];

    // The two-letter code of a language, as the columns of the language CSV name them.
    public static string ToCountryCode(SystemLanguage language)
    {
        switch (language)
        {
            case SystemLanguage.Spanish: return "es";
            case SystemLanguage.Japanese: return "ja";
            case SystemLanguage.French: return "fr";
            case SystemLanguage.German: return "de";
            case SystemLanguage.Italian: return "it";
            case SystemLanguage.Portuguese: return "pt";
            case SystemLanguage.Russian: return "ru";
            case SystemLanguage.Korean: return "ko";
            case SystemLanguage.Chinese:
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.ChineseTraditional: return "zh";
            default: return "en";
        }
    }

    public static void GetAllFlags()
    {
        flags = Resources.LoadAll<Sprite>("Flags");
        Array.Sort(flags, (a, b) => string.CompareOrdinal(a.name, b.name));
    }

    public static string GetSpecificCountryCodeFlag(int index)
    {
        return flags[index].name;
    }

    public static int GetSpecificIndexFlag(string countryCode)
    {
        for (int i = 0; i < flags.Length; i++)
        {
            if (flags[i].name == countryCode)
            {
                return i;
            }
        }
        return 0;
    }

    public static Sprite GetSpecificFlag(string countryCode)
    {
        if (flags.Length == 0)
        {
            return null;
        }
        return flags[GetSpecificIndexFlag(countryCode)];
    }

    // The English name of a country, or the code itself when it names no country.
    public static string GetSpecificNameFlag(string countryCode)
    {
        try
        {
            return new RegionInfo(countryCode).EnglishName;
        }
        catch (ArgumentException)
        {
            return countryCode;
        }
    }
}
