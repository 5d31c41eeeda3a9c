/*
 * Represents one counting task: the constructor draws random files from the level collection until
 * a file name starts with a number before its first hyphen, and that number becomes the expected
 * answer. LoadImage shows the drawn file in a picture box, and TestResult counts each attempt and
 * records whether it matched.
 */
using System;
using System.Drawing;
using System.IO;
using GallaRen.Controls;

namespace DordeNo
{
    // Eine einzelne Aufgabe: ein Würfelbild, dessen Augenzahl im Dateinamen steht.
    public class Aufgabe
    {
        private string FilePath;
        private int result;
        private int level;
        private int numAnswers;
        private bool solved;

        public int Result
        {
            get { return result; }
        }

        public int Level
        {
            get { return level; }
            set { level = value; }
        }

        public int NumAnswers
        {
            get { return numAnswers; }
            set { numAnswers = value; }
        }

        public bool Solved
        {
            get { return solved; }
            set { solved = value; }
        }

        public Aufgabe(CsLevelFileCollection FileCollection, int MinLevel, int MaxLevel, bool DuplicatesAllowed)
        {
            // So lange Dateien ziehen, bis ein Dateiname mit gültiger Augenzahl gefunden wurde
            while (true)
            {
                try
                {
                    // The level of the drawn file is written into level through the out parameter.
                    FilePath = FileCollection.GetRandomFile(MinLevel, MaxLevel, DuplicatesAllowed, out level);
                    string name = Path.GetFileNameWithoutExtension(FilePath);
                    // For example, a file named "4-b" yields 4, while a name without a leading
                    // number throws here.
                    result = Convert.ToInt32(name.Split('-')[0]);
                }
                catch
                {
                    // Any exception, including one from the draw, leads to another random draw.
                    continue;
                }
                break;
            }
        }

        public void LoadImage(CsPictureBoxHQ Control)
        {
            // The previous image is disposed only after the new one is assigned, so the control
            // never holds a disposed image.
            Image oldImage = Control.BackgroundImage;
            Control.BackgroundImage = Image.FromFile(FilePath);
            if (oldImage != null)
                oldImage.Dispose();
        }

        public bool TestResult(int UserInput)
        {
            // Every attempt is counted, and Solved reflects only the latest answer.
            NumAnswers++;
            Solved = (UserInput == Result);
            return Solved;
        }
    }
}
