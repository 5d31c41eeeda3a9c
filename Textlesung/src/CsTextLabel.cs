/*
 * A Label that shows a text in one of several altered forms. The raw text is kept in OutText, and
 * each change to OutText or SpecialDrawMode rebuilds the displayed Text from that raw text, so
 * effects never stack on each other. NoSpace and Backwards only rewrite Text and leave painting to
 * the Label. Mirror keeps Text unchanged, and OnPaint draws each word as a horizontally flipped
 * bitmap. Split cuts text into word and single-character tokens for both Backwards and Mirror.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.Text;
using System.Windows.Forms;

using GallaRen.Controls;

using LorroMex.Helper;



namespace DordeNo.Textlesung {
public class CsTextLabel : Label {
  /// <summary>
  /// One generator per label, used only by SetRandomTextEffect.
  /// </summary>
  Random Rand;
  /// <summary>
  /// Unaltered text; Text holds the version derived from it for the current effect.
  /// </summary>
  string outText;
  DrawEffect specialDrawMode;
  public CsTextLabel() {
    Rand = new Random( );
  }


   #region Öffentliche Methoden

    /// <summary>
    /// Picks level 1 (NoSpace), 2 (Backwards) or 3 (Mirror) uniformly from 1 up to the clamped
    /// MaxLevel and returns it. Example: MaxLevel 5 is clamped to 3 and gives 1 to 3, and MaxLevel
    /// 0 makes Next(1,1) return 1. A negative MaxLevel makes Random.Next throw.
    /// </summary>
    public int SetRandomTextEffect(int MaxLevel) {
      if(MaxLevel>3) {
        MaxLevel=3;
      } // if

      int l=Rand.Next(1,MaxLevel+1);

      if(l==1) {
        SpecialDrawMode=DrawEffect.NoSpace;
      } else if(l==2) {
        SpecialDrawMode=DrawEffect.Backwards;
      } else if(l==3) {
        SpecialDrawMode=DrawEffect.Mirror;
      } // if

      return l;
    } // SetRandomTextEffect( )

    /// <summary>
    /// Only levels 1 and 2 change the mode; any other level leaves the current mode as it is.
    /// </summary>
    public void SetTextEffect(int Level) {
      if(Level==1) {
        SpecialDrawMode=DrawEffect.NoSpace;
        return;
      } // if

      if(Level==2) {
        SpecialDrawMode=DrawEffect.Backwards;
      } // if
    } // SetTextEffect( )

    /// <summary>
    /// Reads the whole file as UTF-16 (UnicodeEncoding) and stores it in OutText with a leading
    /// newline, which also rebuilds Text. Any exception while opening or reading is logged with the
    /// path and yields false.
    /// </summary>
    public bool GetTextFromFile(string FilePath) {
      try {
        StreamReader Reader=null;
        // The delegate assigns Reader from inside the wrapper, and the using block below then
        // disposes the reader it opened.
        FileIO.RepeatOnIoException(
          delegate { Reader=new StreamReader(FilePath, new UnicodeEncoding()); }
        ); // RepeatOnIoException

        string s;
        using(Reader) {
          s=Reader.ReadToEnd();
        } // using

        if(s!=null) {
          OutText="\n"+s;
          return true;
        } else {
          return false;
        } // if

      } catch(Exception fmException) {
        FmExceptionHandling.LogException(fmException,"Fehler beim Lesen der Textdatei '"+FilePath+"'");
        return false;
      } // try
    } // GetTextFromFile( )


    #endregion Öffentliche Methoden



    #region Offentliche Properties

    public string OutText {
      get {
        return outText;
      }
      set {
        // Stored before PrepareText runs because the NoSpace case reads outText rather than its
        // parameter.
        outText=value;
        PrepareText(outText,specialDrawMode);
      }
    } // OutText


    public DrawEffect SpecialDrawMode {
      get {
        return specialDrawMode;
      }
      set {
        specialDrawMode=value;
        // Rebuilds from the raw outText, not from the current Text, so switching effects always
        // starts from the original.
        PrepareText(outText,value);
        // Needed for Mirror, whose drawing changes even when Text stays the same.
        Invalidate();
      }
    } // SpecialDrawMode


    #endregion Offentliche Properties



    #region Überschriebene Methoden

    /// <summary>
    /// Only Mirror is drawn here. Tokens are laid out left to right from the top-left corner, and a
    /// newline token moves down one font line and back to x 0. Long lines are not wrapped.
    /// </summary>
    protected override void OnPaint(PaintEventArgs e) {
      if(SpecialDrawMode==DrawEffect.None ||
         SpecialDrawMode==DrawEffect.NoSpace ||
         SpecialDrawMode==DrawEffect.Backwards) {
        base.OnPaint (e);
        return;
      } // if

      if(SpecialDrawMode==DrawEffect.Mirror) {
        ArrayList al=Split(Text);
        Brush brush=new SolidBrush(ForeColor);
        Point pt=new Point(0,0);
        SizeF size=new SizeF(0,0);

        foreach(string s in al) {
          if(s=="\n") {
            pt.Y+=(int)Font.GetHeight(e.Graphics);
            pt.X=0;
          } else {
            size=DrawString(e.Graphics,pt.X,pt.Y,s,brush,Font);
            pt.X+=(int)size.Width;
          } // if
        } // foreach

        brush.Dispose();
      } // if
    } // OnPaint

    #endregion Überschriebene Methoden


    /// <summary>
    /// Measures Str and draws it into a bitmap of that size, truncated to whole pixels. The bitmap
    /// is flipped horizontally and drawn at x,y, so each token appears mirrored in place while the
    /// tokens keep their reading order. A single space is not drawn and reports width 1, which
    /// keeps gaps narrow. The returned size lets the caller advance x.
    /// </summary>
    public SizeF DrawString(Graphics G, int x, int y, string Str, Brush brush, Font font) {
      if(Str==" ") {
        SizeF xx1=G.MeasureString(Str,font);
        xx1.Width=1;
        return xx1;
      } // if

      SizeF xx=G.MeasureString(Str,font);
      Bitmap b=new Bitmap((int)xx.Width,(int)xx.Height,G);
      Graphics gx=Graphics.FromImage(b);
      gx.TextRenderingHint=TextRenderingHint.AntiAliasGridFit;
      gx.DrawString(Str,font,brush,0,0);
      b.RotateFlip(RotateFlipType.RotateNoneFlipX);
      G.DrawImage(b,x,y,b.Width,b.Height);
      gx.Dispose();
      b.Dispose();
      return xx;
    } // DrawString( )


    #region private Methoden

    /// <summary>
    /// NoSpace lowercases the text and keeps only letters, digits and newlines, so "Ab c!" becomes
    /// "abc". Backwards reverses each Split token in place and doubles every space, so "Hallo Welt"
    /// becomes "ollaH  tleW". None, Mirror and null text copy the text unchanged.
    /// </summary>
    private void PrepareText(string text, DrawEffect Effect) {
      if(Effect==DrawEffect.None || Effect==DrawEffect.Mirror || text==null) {
        Text=text;
        return;
      } // if

      if(Effect==DrawEffect.NoSpace) {
        string t=outText.ToLower();
        char[] chArr=new char[t.Length];
        int i;
        int j;
        // j counts the kept characters, so only the first j entries of chArr form the result.
        for(i=0,j=0;i<t.Length;i++) {
          if(Char.IsLetterOrDigit(t[i]) || t[i]=='\n') {
            chArr[j]=t[i];
            j++;
          } // if
        } // for

        Text=new string(chArr,0,j);
        return;
      } // if

      if(Effect==DrawEffect.Backwards) {
        string s="";

        foreach(string TmpStr in Split(text)) {
          char[] chArr=new char[TmpStr.Length];

          for(int i=TmpStr.Length-1;i>=0; i--) {
            chArr[TmpStr.Length-1-i]=TmpStr[i];
          } // for

          s+=new string(chArr);
        } // foreach

        Text=s.Replace(" ","  ");
      } // if
    } // PrepareText(E)


    /// <summary>
    /// Groups runs of letters and digits into one token and makes every other character, including
    /// spaces and newlines, a token of its own. Example: "ab, c" gives "ab", ",", " ", "c".
    /// </summary>
    private ArrayList Split(string Str) {
      ArrayList al=new ArrayList();
      string s="";

      for(int i=0;i<Str.Length;i++) {
        if(Char.IsLetterOrDigit(Str[i])) {
          s+=Str[i];
        } else {
          if(s.Length>0) {
            al.Add(s);
          } // if

          al.Add(new string(Str[i],1));
          s="";
        } // if
      } // for

      if(s.Length>0) {
        al.Add(s);
      } // if

      return al;
    } // Split( )

    #endregion private Methoden

} // class CsTextLabel
} //namespace DordeNo.Textlesung
