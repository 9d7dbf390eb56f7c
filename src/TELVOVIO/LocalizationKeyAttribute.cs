using System;

namespace TELVOVIO
{
    // Marks a string field whose value is a key of the localization file.
    [AttributeUsage(AttributeTargets.Field)]
    public class LocalizationKeyAttribute : Attribute
    {
    }
}
