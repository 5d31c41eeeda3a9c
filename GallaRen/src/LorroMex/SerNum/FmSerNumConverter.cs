/*
 * Converts between FmSerNum objects and the 20-character serial string. Each field is written into
 * or read from fixed positions through an FmNumberSystem built on a 32-character alphabet.
 * Positions are read from the FmSubStrings layouts, where each argument pair is a start and length
 * and -1 marks an unused pair. The layouts cover each of the 20 positions exactly once, so the
 * order in which fields are written does not matter. Both directions reject objects whose check
 * digits do not match.
 */
using System;
using LorroMex.Helper;

namespace LorroMex.SerNum
{
 public class FmSerNumConverter
 {
  public const string SerNumChars = "0C7Q3UHBX4R9DL8PKZ2EAST5WF6MGYVN";
  private static readonly FmNumberSystem numberSystem = new FmNumberSystem("0C7Q3UHBX4R9DL8PKZ2EAST5WF6MGYVN");
  /// <summary>
  /// The Id is spread over positions 0 to 2, 5 and 7. Several other fields are split across gaps in
  /// the same way, such as the time limit at 3 and 9 to 10.
  /// </summary>
  private static FmSubStrings subLfdNum = new FmSubStrings(0, 3, 5, 1, 7, 1);
  private static FmSubStrings subStringPruefZiffer1 = new FmSubStrings(4, 1, -1, -1, -1, -1);
  private static FmSubStrings subStringPruefZiffer2 = new FmSubStrings(8, 1, -1, -1, -1, -1);
  private static FmSubStrings subStringTimeLimit = new FmSubStrings(3, 1, 9, 2, -1, -1);
  private static FmSubStrings subStringPruefZiffer3 = new FmSubStrings(11, 1, -1, -1, -1, -1);
  private static FmSubStrings subStringProduct = new FmSubStrings(12, 1, 14, 1, -1, -1);
  private static FmSubStrings subStringPruefZiffer4 = new FmSubStrings(15, 1, -1, -1, -1, -1);
  private static FmSubStrings subStringIntstallationType = new FmSubStrings(16, 1, -1, -1, -1, -1);
  private static FmSubStrings subStringPruefZiffer5 = new FmSubStrings(17, 1, -1, -1, -1, -1);
  private static FmSubStrings subStringNumComputer = new FmSubStrings(18, 2, -1, -1, -1, -1);
  private static FmSubStrings subStringPruefZiffer6 = new FmSubStrings(6, 1, 13, 1, -1, -1);
  public static string ObjectToString(FmSerNum serNumObject)
  {
   // An object with stale or wrong check digits throws here instead of producing an unusable
   // string.
   if (!serNumObject.CheckPruefziffern())
   {
    throw new Exception("Ungültige Prüfziffer im Seriennummern-Objekt");
   }
   // The string starts as twenty '0' characters, and each SetInt call overwrites only its own
   // positions.
   string serNum = FmSerNumStringHelper.CreateEmpty();
   serNum = SetInt(serNumObject.Id, serNum, subLfdNum);
   serNum = SetInt(serNumObject.PruefZiffer1, serNum, subStringPruefZiffer1);
   serNum = SetInt(serNumObject.PruefZiffer2, serNum, subStringPruefZiffer2);
   serNum = SetInt(serNumObject.TimeLimitInteger, serNum, subStringTimeLimit);
   serNum = SetInt(serNumObject.PruefZiffer3, serNum, subStringPruefZiffer3);
   serNum = SetInt(serNumObject.Product, serNum, subStringProduct);
   serNum = SetInt(serNumObject.PruefZiffer4, serNum, subStringPruefZiffer4);
   serNum = SetInt(serNumObject.InstallationType, serNum, subStringIntstallationType);
   serNum = SetInt(serNumObject.PruefZiffer5, serNum, subStringPruefZiffer5);
   serNum = SetInt(serNumObject.NumComputer, serNum, subStringNumComputer);
   serNum = SetInt(serNumObject.PruefZiffer6, serNum, subStringPruefZiffer6);
   // Separators are added last because the layout positions refer to the unseparated string.
   serNum = FmSerNumStringHelper.InsertSeparators(serNum);
   return serNum;
  }
  public static FmSerNum StringToObject(string serNumString)
  {
   FmSerNum serNumObject = new FmSerNum();
   // The length check strips spaces and hyphens itself. The string is then stripped again so that
   // the positions below index the bare, upper-cased 20 characters.
   if (!FmSerNumStringHelper.CheckLength(serNumString))
   {
    throw new Exception("Die Seriennummer hat eine ungültige Länge: '" + serNumString + "'");
   }
   serNumString = FmSerNumStringHelper.Strip(serNumString);
   serNumObject.Id = GetInt(serNumString, subLfdNum);
   serNumObject.PruefZiffer1 = GetInt(serNumString, subStringPruefZiffer1);
   serNumObject.PruefZiffer2 = GetInt(serNumString, subStringPruefZiffer2);
   serNumObject.TimeLimitInteger = GetInt(serNumString, subStringTimeLimit);
   serNumObject.PruefZiffer3 = GetInt(serNumString, subStringPruefZiffer3);
   serNumObject.Product = GetInt(serNumString, subStringProduct);
   serNumObject.PruefZiffer4 = GetInt(serNumString, subStringPruefZiffer4);
   serNumObject.InstallationType = GetInt(serNumString, subStringIntstallationType);
   serNumObject.PruefZiffer5 = GetInt(serNumString, subStringPruefZiffer5);
   serNumObject.NumComputer = GetInt(serNumString, subStringNumComputer);
   serNumObject.PruefZiffer6 = GetInt(serNumString, subStringPruefZiffer6);
   // The check runs after every field is read, because the digits chain over all of them.
   if (!serNumObject.CheckPruefziffern())
   {
    throw new Exception("Ungültige Prüfziffer in der Seriennummer '" + serNumString + "'");
   }
   return serNumObject;
  }
  private static int GetInt(string serNum, FmSubStrings subStrings)
  {
   string tmp = subStrings.Extract(serNum);
   return numberSystem.ToInt(tmp);
  }
  private static string SetInt(int value, string serNum, FmSubStrings subStrings)
  {
   int len = subStrings.Length;
   // The value is rendered at the layout's total length, so its characters line up with the
   // layout's positions.
   string tmp = numberSystem.FromInt(value, len);
   serNum = subStrings.Set(tmp, serNum);
   return serNum;
  }
 }
}
