/*
 * Keeps a table of text files, each present as two rows with TextType 1 and 2, and serializes it
 * to a per-user file. FromFile makes sure the user file exists by copying the national admin file,
 * then deserializes it. If loading fails, it deletes and recreates the file once before falling
 * back to a new, empty list. After loading, Abgleich brings the table in line with the .txt files
 * in the national Texte folder.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;

using GallaRen.Controls;
using LorroMex.Helper;


namespace DordeNo.Textlesung {

[Serializable]
public class TextFileList: CsGameAdmin {
  public TextFileList() {
    Table=new CsDataTable("TextFile");

    Table.AddColumn("TextFile",typeof(string),"");
    Table.AddColumn("TextType",typeof(int),1);

    CreateCommonColumns();
    Init();
  } // TextFileList


  /// <summary>
  /// Set while ReplaceUserFile runs from FromFile. The nested FromFile reached through
  /// CreateUserFile then does not replace the file a second time if it also fails to load.
  /// </summary>
  private static bool ReplacingUserFile;


  public static TextFileList FromFile() {
    CreateUserFile();
    TextFileList tfl;

    string Path=UserAdminFile;

    // A result that is not a TextFileList becomes null through the as cast.
    tfl=FmBinarySerializer.Deserialize(Path) as TextFileList;

    if(tfl==null) {
      if(!ReplacingUserFile) {
        ReplacingUserFile=true;
        try {
          ReplaceUserFile();
        } finally {
          ReplacingUserFile=false;
        } // finally
      } // if
      tfl=FmBinarySerializer.Deserialize(Path) as TextFileList ?? new TextFileList();
    } // if

    tfl.LoadedPath=Path;

    tfl.Init();
    tfl.Abgleich();

    return tfl;
  } // FromFile


  public static bool ReplaceUserFile() {
    FileIO.DeleteFile(UserAdminFile);
    return CreateUserFile();
  } // ReplaceUserFile


  /// <summary>
  /// Returns true at once if the user file exists. Otherwise it copies the admin file, then loads,
  /// resets and saves the copy. The nested FromFile call re-enters CreateUserFile, which now finds
  /// the file and returns, so the recursion ends after one level.
  /// </summary>
  public static bool CreateUserFile() {
    if(File.Exists(UserAdminFile)) {
      return true;
    } // if

    if(!CopyUserFile(AdminFile,UserAdminFile)) {
      return false;
    } // if

    TextFileList Cmtl=FromFile();
    Cmtl.Reset();
    Cmtl.ToFile();
    return true;
  } // CreateUserFile


  /// <summary>
  /// Adds two rows for each .txt file not yet in the table: TextType 1 at level 1 and TextType 2 at
  /// level 2. It then removes rows whose path is not among the files on disk. Paths are compared as
  /// whole strings, exactly as Directory.GetFiles returns them.
  /// </summary>
  public void Abgleich() {
    string[] FilesInHd=Directory.GetFiles(Path.Combine(FmGamePath.GetCurrentNationalGameData(typeof(Textlesung)),"Texte"),"*.txt");

    foreach(string S1 in FilesInHd) {
      if(!Table.Contains("TextFile", S1)) {
        DataRow Dr=Table.NewRow();
        Dr["TextFile"]=S1;
        Dr["TextType"]=1;
        NeueZeile(Dr,1);
        Dr=Table.NewRow();
        Dr["TextFile"]=S1;
        Dr["TextType"]=2;
        NeueZeile(Dr,2);
      } // if
    } // foreach

    // Rows to remove are collected first because removing from Table.Rows while enumerating it
    // throws.
    ArrayList AL=new ArrayList();

    foreach(DataRow Dr in Table.Rows) {
      bool Found=false;

      for(int i=0;i<FilesInHd.GetLength(0);i++) {
        if(FilesInHd[i]==Dr["TextFile"].ToString()) {
          Found=true;
          break;
        } // if
      } // for

      if(!Found) {
        AL.Add(Dr);
      } // if
    } // foreach

    foreach(DataRow Dr in AL) {
      Table.Rows.Remove(Dr);
    } // foreach
  } // Abgleich


  /// <summary>
  /// A new row starts unsolved at its type's level with its counts at 0, so Next can pick it and
  /// StopTimeMeasure can add to the counts.
  /// </summary>
  void NeueZeile(DataRow Dr,int Level) {
    foreach(DataColumn C in Table.Columns) {
      if(C.DataType==typeof(int) && Dr[C] is DBNull) {
        Dr[C]=0;
      } // if
    } // foreach

    Dr["Level"]=Level;
    Dr["Solved"]=false;
    Table.Rows.Add(Dr);
  } // NeueZeile


  #region Öffentliche Properties

  public static string AdminFileBaseName {
    get {
      return "Textlist";
    } // get
  } // AdminFileBaseName


  public static string AdminFile {
    get {
      return Path.Combine(FmGamePath.GetCurrentNationalGameData(typeof(TextFileList)),AdminFileBaseName);
    } // get
  } // AdminFile


  public static string UserAdminFile {
    get {
      return Path.Combine(FmGamePath.CurrentUserGameData,AdminFileBaseName);
    } // get
  } // UserAdminFile



  public string TextFile {
    get {
      return ActRow["TextFile"] as string;
    } // get
  } // TextFile


  /// <summary>
  /// The value is cast directly, so the TextType cell of ActRow must hold an int.
  /// </summary>
  public int TextType {
    get {
      return (int)ActRow["TextType"];
    } // get
  } // TextType

  #endregion Öffentliche Properties

} // class TextFileList
} //namespace DordeNo.Textlesung
