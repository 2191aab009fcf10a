/*
 * Lays out and draws text inside a rectangle, where the text may embed {i:name} icon tags and
 * {c:name} colour tags. Set stores the text, font and box, then runs three passes over the shared
 * chunks array: ParseStringToChunks splits the text and sets chunkCount, MeasureChunks sizes each
 * chunk, and ArrangeChunks positions them, wrapping words at the box's right edge and justifying
 * each finished line. Render replays the chunks in order, switching the active colour at colour
 * chunks and drawing words and icon textures where ArrangeChunks put them.
 */
using System;
using System.Diagnostics;
using Microsoft.Xna.Framework.Graphics;
using Dortatra.Engine;
using Dortatra.Assets;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace Dortatra.Menu
{
    public class TextWindow
    {
        public enum Justification
        {
            Left,
            Right,
            Centre
        }

        private Collection assets;
        private SpriteFont font;
        private Rectangle bounds;
        private string text;
        private Justification justification;
        /// <summary>
        /// Starts with 100 chunks; every word, line break, icon and colour tag takes one, and
        /// longer text grows the array before it is parsed.
        /// </summary>
        private TextWindowChunk[] chunks = new TextWindowChunk[100];
        /// <summary>
        /// Number of filled chunks; it is -1 after Reset, which the passes and Render treat as
        /// empty since their loops start at 0.
        /// </summary>
        private int chunkCount;
        private Point spaceSize;
        /// <summary>
        /// Parser state: None between tokens, String inside a word, Icon or Colour inside a tag's
        /// name.
        /// </summary>
        private TextWindowChunk.Types scanMode;

        public TextWindow(Collection assets)
        {
            this.assets = assets;
            // Set to the full array length so the Reset call below walks every slot before marking
            // the window empty.
            this.chunkCount = chunks.Length;
            this.Reset();
        }

        /// <summary>
        /// Same as the overload below but with Left justification; the passes must run in parse,
        /// measure, arrange order because each reads what the previous one wrote.
        /// </summary>
        public void Set(string text, SpriteFont font,
            Rectangle bounds)
        {
            this.text = text;
            this.font = font;
            this.bounds = bounds;
            this.justification = Justification.Left;
            this.chunkCount = 0;

            // Only the space's width is used later, as the gap added after every word when
            // arranging.
            Vector2 spaceMax = font.MeasureString(" ");
            this.spaceSize = new Point((int)spaceMax.X, (int)spaceMax.Y);

            ParseStringToChunks();
            MeasureChunks();
            ArrangeChunks();
        }

        public void Set(string text, SpriteFont font,
            Rectangle bounds, Justification justification)
        {
            this.text = text;
            this.font = font;
            this.bounds = bounds;
            this.justification = justification;
            this.chunkCount = 0;

            Vector2 spaceMax = font.MeasureString(" ");
            this.spaceSize = new Point((int)spaceMax.X, (int)spaceMax.Y);

            ParseStringToChunks();
            MeasureChunks();
            ArrangeChunks();
        }

        /// <summary>
        /// Clears the filled chunks and leaves chunkCount at -1, so Render draws nothing until the
        /// next Set.
        /// </summary>
        public void Reset()
        {
            for (int i = 0; i < chunkCount; i++)
            {
                chunks[i].Reset();
            }
            this.chunkCount = -1;
        }

        /// <summary>
        /// Splits the text into string, new line, icon and colour chunks.
        /// </summary>
        private void ParseStringToChunks()
        {
            // Example: "Hi {c:red}there\nyo" yields String [0,2), Colour [6,9), String [10,15),
            // NewLine [15,16) and String [16,18), each pair being StartIdx and EndIdx.
            this.scanMode = TextWindowChunk.Types.None;
            int scan = 0;
            int end = text.Length;
            int lastChunkEnd = 0;
            // Each chunk takes at least one character, so the text length bounds the chunk count.
            if (end > chunks.Length)
                Array.Resize(ref chunks, end);

            while (scan != end)
            {
                char ch = text[scan];

                switch (scanMode)
                {
                    case TextWindowChunk.Types.None:
                    case TextWindowChunk.Types.String:
                        // A space, newline or tag opening ends any word in progress before the
                        // character itself is handled below.
                        if (ch == '{' || ch == ' ' || ch == '\n')
                        {
                            if (scanMode == TextWindowChunk.Types.String)
                            {
                                chunks[chunkCount].Type = TextWindowChunk.Types.String;
                                chunks[chunkCount].StartIdx = lastChunkEnd;
                                chunks[chunkCount].EndIdx = scan;
                                chunks[chunkCount].CalcText(text);
                                chunkCount++;

                                scanMode = TextWindowChunk.Types.None;
                                lastChunkEnd = scan;
                            }
                        }

                        // Spaces make no chunk; moving lastChunkEnd along with scan keeps the next
                        // word's start past them.
                        if (ch == ' ')
                        {
                            scan++;
                            lastChunkEnd++;
                        }
                        else if (ch == '\n')
                        {
                            scan++;
                            // The newline gets its own one-character chunk so ArrangeChunks can
                            // break the line there.
                            chunks[chunkCount].Type = TextWindowChunk.Types.NewLine;
                            chunks[chunkCount].StartIdx = lastChunkEnd;
                            chunks[chunkCount].EndIdx = scan;
                            chunks[chunkCount].CalcText(text);
                            chunkCount++;
                            lastChunkEnd++;
                        }

                        else if (ch == '{')
                        {
                            // A tag is '{', a type letter i or c, ':' and a name up to '}'; any
                            // other letter only trips the debug assert and the mode stays None.
                            scan++;
                            ch = text[scan];
                            if (ch == 'i')
                                scanMode = TextWindowChunk.Types.Icon;
                            else if (ch == 'c')
                                scanMode = TextWindowChunk.Types.Colour;
                            else
                                System.Diagnostics.Debug.Assert(false);

                            // Jump past : as well.
                            scan++;
                            System.Diagnostics.Debug.Assert(text[scan] == ':');

                            scan++;
                            // The chunk starts at the name, after the colon, so only the name
                            // falls in the chunk's range.
                            lastChunkEnd = scan;
                        }
                        else
                        {
                            // Any other character starts or continues a word; the word's start is
                            // lastChunkEnd, not scan.
                            scanMode = TextWindowChunk.Types.String;
                            scan++;
                        }

                        break;

                    case TextWindowChunk.Types.Icon:
                        // ch still holds text[scan], the name's first character read at the top of
                        // the outer loop; the scan stops on the closing brace.
                        while (ch != '}')
                        {
                            scan++;
                            ch = text[scan];
                        }
                        chunks[chunkCount].Type = TextWindowChunk.Types.Icon;
                        chunks[chunkCount].StartIdx = lastChunkEnd;
                        // EndIdx is the brace itself, so the range excludes it.
                        chunks[chunkCount].EndIdx = scan;
                        chunks[chunkCount].CalcText(text);
                        chunkCount++;

                        scanMode = TextWindowChunk.Types.None;
                        // Steps past the brace so the next outer iteration reads the character
                        // after the tag.
                        scan++;
                        lastChunkEnd = scan;

                        break;

                    case TextWindowChunk.Types.Colour:
                        while (ch != '}')
                        {
                            scan++;
                            ch = text[scan];
                        }
                        // Same scan as for icons; only the chunk type differs.
                        chunks[chunkCount].Type = TextWindowChunk.Types.Colour;
                        chunks[chunkCount].StartIdx = lastChunkEnd;
                        chunks[chunkCount].EndIdx = scan;
                        chunks[chunkCount].CalcText(text);
                        chunkCount++;

                        scanMode = TextWindowChunk.Types.None;
                        scan++;
                        lastChunkEnd = scan;
                        break;
                }
            }

            // Attach last string
            if (scanMode == TextWindowChunk.Types.String)
            {
                // Text that ends inside a word has no delimiter to close it, so the word is closed
                // here with EndIdx at the text length.
                chunks[chunkCount].Type = TextWindowChunk.Types.String;
                chunks[chunkCount].StartIdx = lastChunkEnd;
                chunks[chunkCount].EndIdx = scan;
                chunks[chunkCount].CalcText(text);
                chunkCount++;

                scanMode = TextWindowChunk.Types.None;
                lastChunkEnd = scan;
            }
        }

        /// <summary>
        /// Measurement all the chunks
        /// </summary>
        private void MeasureChunks()
        {
            // Gives each chunk a size with X and Y at 0; ArrangeChunks sets the position
            // afterwards.
            for(int i=0;i<chunkCount;i++)
            {
                switch(chunks[i].Type)
                {
                    case TextWindowChunk.Types.None:
                        System.Diagnostics.Debug.Assert(false);
                        break;

                    case TextWindowChunk.Types.NewLine:
                        // Newlines and colour changes take no room on the line.
                        chunks[i].Bounds = new Rectangle();
                        break;

                    case TextWindowChunk.Types.String:
                        Vector2 length = font.MeasureString(chunks[i].Text);
                        chunks[i].Bounds = new Rectangle(
                            0, 0, (int)length.X, (int)length.Y);
                        break;

                    case TextWindowChunk.Types.Icon:
                        // The icon name is looked up as a texture in the asset collection; its
                        // size becomes the chunk's size and the texture is kept for drawing.
                        Texture2D texture = assets.Tex(chunks[i].Text);
                        chunks[i].Bounds = new Rectangle(0, 0, texture.Width, texture.Height);
                        chunks[i].Tex = texture;
                        break;

                    case TextWindowChunk.Types.Colour:
                        chunks[i].Bounds = new Rectangle();
                        chunks[i].SetColour();
                        break;
                }
            }
        }

        /// <summary>
        /// Location all the bounds in the chunks according to the textbox
        /// </summary>
        private void ArrangeChunks()
        {
            // lastLinePen is the index of the first chunk on the current line, and lineLengthSoFar
            // that line's width in pixels including the space after each word.
            int lastLinePen = 0;
            int lineLengthSoFar = 0;
            Point pen = new Point(bounds.X,bounds.Y);

            for (int i = 0; i < chunkCount; i++)
            {
                switch (chunks[i].Type)
                {
                    case TextWindowChunk.Types.None:
                    case TextWindowChunk.Types.Icon:
                        chunks[i].Bounds.X = pen.X;
                        chunks[i].Bounds.Y = pen.Y;
                        // Icons sit at the pen with no following gap and never trigger a wrap.
                        lineLengthSoFar +=  chunks[i].Bounds.Width;
                        pen.X += chunks[i].Bounds.Width;
                        break;

                    case TextWindowChunk.Types.Colour:
                        // Do nothing
                        break;


                    case TextWindowChunk.Types.NewLine:
                        
                        // Justifies chunks from the line's first index up to the newline, then
                        // drops the pen by one font line.
                        JustifyPreviousLine(lastLinePen, i, lineLengthSoFar);
                        lastLinePen = i;
                        lineLengthSoFar = 0;

                        pen.X = bounds.X;
                        pen.Y += font.LineSpacing;
                        break;

                    case TextWindowChunk.Types.String:

                        // Wraps before a word that would cross the right edge; a word wider than
                        // the box still goes on its own line, never below an empty one, and overflows.
                        if (lineLengthSoFar > 0 && lineLengthSoFar + chunks[i].Bounds.Width > bounds.Width)
                        {
                            // Example: box 200 wide, space 10, words of 80 and 90 give a line
                            // length of 190; a next word of 30 makes 220, so this line is
                            // justified and the word starts a new one.
                            JustifyPreviousLine(lastLinePen, i, lineLengthSoFar);
                            
                            lastLinePen = i;
                            lineLengthSoFar = 0;

                            pen.X = bounds.X;
                            pen.Y += font.LineSpacing;
                        }

                        chunks[i].Bounds.X = pen.X;
                        chunks[i].Bounds.Y = pen.Y;
                        // The space is counted after each word, so a line's length includes one
                        // trailing space.
                        pen.X += chunks[i].Bounds.Width + spaceSize.X;
                        lineLengthSoFar += chunks[i].Bounds.Width + spaceSize.X;

                        break;
                }
            }

            // Justifies the last line, which has no newline or wrap to end it.
            if (lastLinePen != chunkCount)
                JustifyPreviousLine(lastLinePen, chunkCount, lineLengthSoFar);
        }

        /// <summary>
        /// Shifts chunks [start, end) by half the spare width for Centre, or by all of it for
        /// Right. Example: width 200, line 120, offset 40 for Centre and 80 for Right.
        /// </summary>
        private void JustifyPreviousLine(int start, int end, int lineLength)
        {
            if (this.justification == Justification.Left)
                return;

            // Integer division rounds the Centre offset down; a line longer than the box gives a
            // negative offset and shifts left.
            int xOffset = (bounds.Width - lineLength) / (this.justification == Justification.Right ? 1 : 2);

            for (int i = start; i < end; i++)
            {
                chunks[i].Bounds.X += xOffset;
            }
        }

        public void Render(GfxData gfx, Color color)
        {
            // thisColor carries the active tint from chunk to chunk, starting as the caller's
            // colour.
            Color thisColor = color;
            Point pen = new Point(bounds.X, bounds.Y);
            for (int i = 0; i < chunkCount; i++)
            {
                switch(chunks[i].Type)
                {
                    case TextWindowChunk.Types.None:
                    case TextWindowChunk.Types.Icon:
                        // Icons are tinted by the active colour as well.
                        Misc.Spr.Do(gfx, chunks[i].Tex,
                            chunks[i].Bounds.X, chunks[i].Bounds.Y, thisColor);
                        break;

                    case TextWindowChunk.Types.Colour:
                        // A colour tag named ori returns to the caller's colour; any other takes
                        // the tag's colour but keeps the caller's alpha.
                        if (chunks[i].Text != "ori")
                        {
                            thisColor = chunks[i].Color;
                            thisColor.A = color.A;
                        }
                        else
                        {
                            thisColor = color;
                        }
                        break;

                    case TextWindowChunk.Types.NewLine:
                        break;

                    case TextWindowChunk.Types.String:
                        // Words draw at their arranged position through the current sprite batch.
                        gfx.CurrentSprites.Batch.DrawString(
                            font,
                            chunks[i].Text,
                            new Vector2(chunks[i].Bounds.X, chunks[i].Bounds.Y),
                            thisColor);
                        break;
                }
            }
        }
    }
}
