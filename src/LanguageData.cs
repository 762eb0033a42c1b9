/*
 * Wraps one string-to-string dictionary, exposed as the public language field.
 */
using System.Collections.Generic;

public class LanguageData
{
    public Dictionary<string, string> language = new Dictionary<string, string>();
}
