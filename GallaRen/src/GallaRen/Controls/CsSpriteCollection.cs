/*
 * Keeps the animated sprites in a list whose order is their paint order within a layer, with
 * layers 0 to 4 painted from lowest to highest. Each frame, Animate moves the sprites. Render then
 * calls AdjustRepaintFlag, DeleteSpriteBackground, PaintAll, then CopyChangedSpriteArea when not
 * copying the whole buffer, and finally FreeDestroyedSprites, in that order. The repaint and
 * delete flags on each sprite carry state from one step to the next. Hit testing walks layers and
 * the list in reverse, so the sprite painted last is found first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace GallaRen.Controls
{
    public class CsSpriteCollection : List<CsSprite>
    {
        /// <summary>
        /// Maximale Ebenen, über die Sprites gelagert werden können
        /// </summary>
        const int maxEbenen = 5;

        /// <summary>
        /// Index(von 0 an) für die größte gültige Ebene in diesem SpriteCollection,  entspricht CsSprite.Ebene
        /// </summary>
        public const int GrößteEbene = maxEbenen - 1;

        /// <summary>
        /// Index(von 0 an) für die kleinste gültige Ebene in diesem SpriteCollection,  entspricht CsSprite.Ebene
        /// </summary>
        public const int KleinsteEbene = 0;

        /// <summary>
        /// Same as the indexer, typed as CsSprite.
        /// </summary>
        public CsSprite Item(int Index)
        {
            return (CsSprite)base[Index];
        }

        /// <summary>
        /// leifert alle Sprites von einem bestimmten Typ zurück 
        /// </summary>
        public List<T> FindAll<T>() where T : CsSprite
        {
            // Uses as, so subclasses of T are included, and list order is kept.
            List<T> Result = new List<T>();

            foreach (CsSprite Sprite in this)
            {
                T ConvertedSprite = Sprite as T;
                if (ConvertedSprite != null)
                    Result.Add(ConvertedSprite);
            }
            return Result;
        }

        /// <summary>
        /// Uses default equality through Contains and returns false, adding nothing, for a sprite
        /// already in the list.
        /// </summary>
        public bool Add(CsSprite sprite)
        {
            if (!Contains(sprite))
            {
                base.Add(sprite);
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Bringt das Sprite an den letzten Zeichenindex.
        /// </summary>
        /// <param name="Index">Index des Sprites, das nach oben gebracht werden soll</param>
        public void PutOnTop(int Index)
        {
            // An index past the end is ignored. Moving the sprite to the end makes it paint after
            // the others of its layer.
            if (Index <= Count - 1)
            {
                CsSprite Sprite = base[Index];
                RemoveAt(Index);
                Add(Sprite);
            }
        }

        /// <summary>
        /// Bringt das Sprite an den letzten Zeichenindex.
        /// </summary>
        /// <param name="sprite">Sprite, das nach oben gebracht werden soll</param>
        public void PutOnTop(CsSprite sprite)
        {
            // Null is ignored. A sprite not yet in the list is simply appended, because Remove
            // then removes nothing.
            if (sprite != null)
            {
                Remove(sprite);
                Add(sprite);
            }
        }


        /// <summary>
        /// Disposes each sprite before emptying the list.
        /// </summary>
        public void ClearAndFreeResources()
        {
            foreach (CsSprite Sprite in this)
            {
                Sprite.Dispose();
            }
            Clear();
        }

        /// <summary>
        /// Compares exact runtime types and only calls Destroy, without removing anything from the
        /// list.
        /// </summary>
        public void Destroy(Type type)
        {
            foreach (CsSprite Sprite in this)
            {
                if (Sprite.GetType() == type)
                    Sprite.Destroy();
            }
        }

        public void ResetSprites()
        {
            foreach (CsSprite Sprite in this)
            {
                Sprite.Init();
            }
        }

        /// <summary>
        /// Hidden sprites keep their positions.
        /// </summary>
        public void OnResize()
        {
            int Count = this.Count;
            for (int Index = 0; Index < Count; Index++)
            {
                if (this[Index].Visible)
                    this[Index].SetPositionAfterViewResize();
            }
        }

        /// <summary>
        /// Makes one pass over the whole list per layer, 0 to 4, so higher layers paint over lower
        /// ones and list order decides within a layer. A sprite whose Ebene lies outside 0 to 4 is
        /// never painted.
        /// </summary>
        public void PaintAll(Graphics g, bool forceRepaint)
        {
            int Count = this.Count;
            CsSprite Sprite;
            // nach Ebenen abarbeiten
            for (int Ebene = 0; Ebene < maxEbenen; Ebene++)
            {

                for (int SortedIndex = 0; SortedIndex < Count; SortedIndex++)
                {
                    Sprite = this[SortedIndex];
                    if (Sprite.Ebene == Ebene)
                    {
                        // Leaves only the current layer's loop: the rest of that layer is skipped,
                        // but the higher layers still paint.
                        if (!Sprite.Paint(g, forceRepaint))
                        {// Zeichnung abbrechen, weil Bild in der Konstruktorphase neu erzeugt wurde
                            // bis zur nächsten OnPaint-Ausführung
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// With forceRepaint, every sprite is flagged. Otherwise an unflagged sprite is flagged
        /// when its DestRect overlaps another sprite's DestRect that is being repainted or erased
        /// before repaint, or another sprite's DeleteRect that is being cleared. Flags set in this
        /// loop count for sprites checked later. With A flagged, B overlapping A and C overlapping
        /// only B, the order A,B,C flags both B and C, while the order C,B,A flags only B.
        /// </summary>
        public void AdjustRepaintFlag(bool forceRepaint)
        {
            int Count = this.Count;
            CsSprite Sprite;
            CsSprite Sprite2;
            for (int SpriteIndex = 0; SpriteIndex < Count; SpriteIndex++)
            {
                Sprite = this[SpriteIndex];

                if (forceRepaint)
                {
                    Sprite.RequestRepaint = true;
                    continue;
                }
                if (Sprite.RequestRepaint || Sprite.RequestDeleteOldPosition
                                          || Sprite.RequestDeleteBeforeRepaint)
                    continue;
                for (int SpriteIndex2 = 0; SpriteIndex2 < Count; SpriteIndex2++)
                {
                    Sprite2 = this[SpriteIndex2];

                    if (Sprite == Sprite2)
                        continue;

                    if (((Sprite2.RequestRepaint || Sprite2.RequestDeleteBeforeRepaint) &&
                        Intersect(Sprite.DestRect, Sprite2.DestRect))
                        || (Sprite2.RequestDeleteOldPosition &&
                        Intersect(Sprite.DestRect, Sprite2.DeleteRect)))
                    {
                        Sprite.RequestRepaint = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// For each sprite, the old position is erased before the new one, both from backImage.
        /// </summary>
        public void DeleteSpriteBackground(Graphics g, Image backImage, bool forcePaint)
        {
            int Count = this.Count;
            for (int SpriteIndex = 0; SpriteIndex < Count; SpriteIndex++)
            {
                CsSprite sprite = this[SpriteIndex];
                sprite.ClearOldPositionBackground(g, backImage, forcePaint);
                sprite.ClearNewPositionBackground(g, backImage, forcePaint);
            }
        }


        public void CopyChangedSpriteArea(Graphics g, Image backImage, bool forcePaint)
        {
            int Count = this.Count;
            for (int SpriteIndex = 0; SpriteIndex < Count; SpriteIndex++)
                this[SpriteIndex].CopyChangedSpriteArea(g, backImage, forcePaint);
        }

        /// <summary>
        /// Walks backwards, so RemoveAt does not shift sprites that are still to be checked.
        /// </summary>
        public void FreeDestroyedSprites()
        {
            for (int Index = Count - 1; Index >= 0; Index--)
            {
                CsSprite Sprite = this[Index];
                if (Sprite.RequestDestroy)
                {
                    Sprite.Dispose();
                    this.RemoveAt(Index);
                }
            }
        }

        /// <summary>
        /// Count is read on every pass of the loop. Each sprite runs Animate, then Move, in list
        /// order.
        /// </summary>
        public void Animate()
        {
            for (int SpriteIndex = 0; SpriteIndex < Count; SpriteIndex++)
            {
                CsSprite Sprite = this[SpriteIndex];
                Sprite.Animate();
                Sprite.Move();
            }
        }

        /// <summary>
        /// Gibt das selektierte Sprite an der angegeben Position zurück und sortiert von
        /// Ebene4 -> 0
        /// </summary>
        /// <param name="x">X-Position im Fenster</param>
        /// <param name="y">Y-Position im Fenster</param>
        public CsSprite GetSelected(int x, int y)
        {
            CsSprite sprite;
            int Count = this.Count;

            // Searches from layer 4 down and from the end of the list back. Example: two sprites
            // both hit at the same point in layer 2 return the later one, and a hit in layer 3
            // beats both.
            for (int Ebene = maxEbenen-1; Ebene >= 0; Ebene--)
            {
                for (int SpriteIndex = Count - 1; SpriteIndex >= 0; SpriteIndex--)
                {
                    sprite = this[SpriteIndex];
                    if (sprite.Ebene == Ebene && sprite.IsSelected(x, y))
                        return sprite;
                }
            }
            return null;
        }

        #region private methods

        /// <summary>
        /// Wrapper around Rectangle.IntersectsWith.
        /// </summary>
        private bool Intersect(Rectangle RectA, Rectangle RectB)
        {
            if (RectA.IntersectsWith(RectB))
                return true;
            return false;
        }

        private bool Intersect(RectangleF RectA, RectangleF RectB)
        {
            if (RectA.IntersectsWith(RectB))
                return true;
            return false;
        }
        #endregion
    }
}
