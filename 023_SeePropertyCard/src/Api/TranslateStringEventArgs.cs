using System;

namespace SeePropertyCard.Api
{
  // TranslationStringType stands once, in SeePropertyCard.cs (it has the Description and
  // ValueDescription members the translators use).

  /// <summary>
  /// Event arguments for the SeePropertyCard TranslateString event
  /// </summary>
  public class TranslateStringEventArgs : EventArgs
  {
    /// <summary>
    /// Gets the  Id
    /// </summary>
    public string Id { get; private set; }

    /// <summary>
    /// Gets the parent group Id
    /// </summary>
    public string GroupId { get; private set; }

    /// <summary>
    /// Gets a value indicating the value id
    /// </summary>
    public string ValueId { get; private set; }

    /// <summary>
    /// Gets the translation type.
    /// </summary>
    public TranslationStringType Type { get; private set; }

    /// <summary>
    /// Gets or sets the string. The handler is responsible for setting it to the translation.
    /// </summary>
    public string Value { get; set; }

    /// <summary>
    /// The value of IsValid is true if the translated string should be used. 
    /// If false is the case, the original string is used.
    /// </summary>
    public bool IsValid { get; set; }

    public TranslateStringEventArgs(string id, string groupId, string valueId, TranslationStringType type, string value)
    {
      Id = id;
      GroupId = groupId;
      ValueId = valueId;
      Type = type;
      Value = value;
    }

    /// <summary>
    /// Without value id
    /// </summary>
    public TranslateStringEventArgs(string id, string groupId, TranslationStringType type, string value)
    {
      Id = id;
      GroupId = groupId;
      ValueId = null;
      Type = type;
      Value = value;
    }

  }

}
