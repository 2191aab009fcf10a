/*
 * Animates a speech bubble with a character portrait and text through a small state machine.
 * SetContent supplies the text and portrait, and its texture-name overload also picks the side.
 * Open slides and fades the bubble in, then fades the text in; Close fades the text out, then the
 * bubble. Update must run every frame to step the animation, and Render draws the current frame.
 * Both do nothing while the box is Uninitialised or Closed, and Init returns it to Uninitialised
 * with its content cleared.
 */
using System.Diagnostics;
using Microsoft.Xna.Framework;
using Dortatra.Engine;
using Microsoft.Xna.Framework.Graphics;
using Dortatra.Assets;
using Dortatra.Misc;

namespace Dortatra.Menu
{
    public class CharacterMessage
    {
        public bool IsFullyOpen
        {
            // True only once the text fade-in has finished, which Close asserts.
            get { return State == States.Open; }
        }
        public bool IsClosed
        {
            // Counts Uninitialised as closed, so Open is allowed straight after Init or
            // construction.
            get { return State == States.Closed || State == States.Uninitialised; }
        }
        enum States
        {
            Uninitialised,
            Opening,
            Open,
            Closing,
            Closed,
        }

        States State
        {
            get { return state; }
            // Every assignment, even to the same state, restarts substate and stateTimer at 0, so
            // each phase starts fresh.
            set
            {
                state = value;
                substate = 0;
                stateTimer = 0;
            }
        }

        States state = States.Uninitialised;
        Collection assets;
        SpriteFont spriteFont;
        int substate;
        int stateTimer;

        /// <summary>
        /// Can rise above 255 while opening; Render clamps it.
        /// </summary>
        int bubbleAlpha;
        int bubbleX;
        int textAlpha;

        /// <summary>
        /// The position Init puts the bubble at and Closing slides it back to; SetContent starts
        /// the bubble at 280 instead.
        /// </summary>
        int bubbleClosedX;
        int bubbleTargetWidth;
        int bubbleSpeed;
        int bubbleAlphaSpeed;
        int textAlphaSpeed;
        int buttonAlpha;

        string text;
        Texture2D tex;
        Texture2D[] bubbleTex = new Texture2D[3];

        Vector2 position;

        bool isOnLeft;

        TextWindow textWindow;

        public CharacterMessage(GfxData gfx, Collection assets)
        {
            this.assets = assets;
            this.spriteFont = assets.Font("debug");
            this.position = new Vector2(20, 204);

            bubbleTex[0] = assets.Tex("menus/speechbubble_01_l");
            bubbleTex[1] = assets.Tex("menus/speechbubble_01_m");
            bubbleTex[2] = assets.Tex("menus/speechbubble_01_r");
            bubbleSpeed = 25;
            bubbleAlphaSpeed = 40;
            textAlphaSpeed = 30;
            bubbleClosedX = 410;
            bubbleTargetWidth = 398;
           
            textWindow = new TextWindow(assets);
        }

        public void Init()
        {
            State = States.Uninitialised;
            this.text = null;
            this.tex = null;
            bubbleAlpha = 0;
            bubbleX = bubbleClosedX;
            textAlpha = 0;
        }

        public void SetContent(string text, Texture2D texture)
        {
            // Moves a fresh box to Closed and keeps any other state, while the alphas and bubble
            // position below are reset.
            if (State == States.Uninitialised)
            {
                State = States.Closed;
            }
            this.text = text;
            this.tex = texture;

            bubbleAlpha = 0;
            bubbleX = 280;
            textAlpha = 0;
            buttonAlpha = 0;

            // isOnLeft is set only by the string overload, so the Texture2D overload keeps the
            // last side. The 350 by 200 text box sits at (90, 404) on the left or (720, 404) on
            // the right.
            Vector2 offset = isOnLeft ? new Vector2(70,200) : new Vector2(700,200);
            textWindow.Set(text, spriteFont, new Rectangle((int)position.X + (int)offset.X, (int)position.Y + (int)offset.Y, 350, 200), TextWindow.Justification.Centre);
        }

        public void SetContent(string text, string texName)
        {
            // Only "char/hero" goes on the left; every other name goes on the right.
            this.isOnLeft = texName == "char/hero";
            SetContent(text, assets.Tex(texName));
        }

        public void Open()
        {
            System.Diagnostics.Debug.Assert(this.IsClosed);
            State = States.Opening;
        }

        public void Close()
        {
            System.Diagnostics.Debug.Assert(this.IsFullyOpen);
            State = States.Closing;
        }

        public void Update(UpdateData update)
        {
            // Counts calls, not time, and rises even while closed, so the animation speed follows
            // the update rate.
            ++stateTimer;

            switch (State)
            {
                case States.Uninitialised:
                case States.Closed:
                {
                    return;
                }

                case States.Opening:
                {
                    // From 280 the bubble reaches 10 in 11 steps (clamped from 5) with bubbleAlpha
                    // at 440; from 410 it takes 16 steps and bubbleAlpha reaches 640.
                    if (substate == 0)
                    {
                        bubbleAlpha += bubbleAlphaSpeed;
                        bubbleX -= bubbleSpeed;
                        if (bubbleX <= 10)
                        {
                            bubbleX = 10;
                            ++substate;
                        }
                    }
                    else if (substate == 1)
                    {
                        textAlpha += textAlphaSpeed;
                        // The text takes 9 steps to appear: 8 steps reach 240, and the 9th gives
                        // 270, which is clamped to 255.
                        if (textAlpha > 255)
                        {
                            textAlpha = 255;
                            State = States.Open;
                        }
                    }
                    break;
                }

                case States.Open:
                {
                    // stateTimer restarts at 0 on entering Open, so the pulse starts from its
                    // beginning.
                    buttonAlpha = Lerp.RampUpDown(stateTimer, 255, 8, 64);
                    break;
                }

                case States.Closing:
                {
                    buttonAlpha = 0;
                    if (substate == 0)
                    {
                        textAlpha -= textAlphaSpeed;
                        // Fading out also takes 9 steps: 255 - 270 = -15, clamped to 0.
                        if (textAlpha <= 0)
                        {
                            textAlpha = 0;
                            ++substate;
                        }
                    }
                    else if (substate == 1)
                    {
                        bubbleAlpha -= bubbleAlphaSpeed;
                        // Alpha and position move together. From 440 the alpha reaches 0 after 11
                        // steps and stays clamped while the bubble finishes its 16-step slide to
                        // 410.
                        if (bubbleAlpha < 0)
                        {
                            bubbleAlpha = 0;
                        }
                        bubbleX += bubbleSpeed;
                        if (bubbleX >= bubbleClosedX)
                        {
                            bubbleX = bubbleClosedX;
                            State = States.Closed;
                        }
                    }
                    break;
                }
            }
        }

        public void Render(GfxData gfx)
        {
            if (State == States.Uninitialised || State == States.Closed)
            {
                return;
            }

            // The clamp stops values such as 440 from wrapping in the byte cast.
            byte alpha = (byte)((bubbleAlpha > 255) ? 255 : bubbleAlpha);
            Color fadeColour = new Color((byte)255,(byte)255,(byte)255,alpha);

            // calc offset
            Vector2 offset = isOnLeft ? new Vector2(70,200) : new Vector2(700,200);

            // the character, once SetContent has given one
            if (tex != null)
                gfx.CurrentSprites.Batch.Draw(tex, new Rectangle(470 - tex.Width + (int)offset.X, 270 - tex.Height + (int)offset.Y, tex.Width, tex.Height), null, fadeColour, 0.0f, Vector2.Zero, SpriteEffects.None, 0.0f);

            // the speech bubble (using 3-scale)
            gfx.CurrentSprites.Batch.Draw(bubbleTex[0], new Vector2(bubbleX, 196)+offset, fadeColour);
            // The middle piece stretches from the left cap's right edge to the fixed right cap, so
            // it widens as bubbleX falls; at bubbleX 10 it is 388 minus both cap widths.
            gfx.CurrentSprites.Batch.Draw(bubbleTex[1], new Rectangle(bubbleX + bubbleTex[0].Width + (int)offset.X, 196 + (int)offset.Y, bubbleTargetWidth - bubbleX - bubbleTex[0].Width - bubbleTex[2].Width, bubbleTex[1].Height), fadeColour);
            gfx.CurrentSprites.Batch.Draw(bubbleTex[2], new Vector2((bubbleTargetWidth - bubbleTex[2].Width),196)+offset, fadeColour);

            // the text
            textWindow.Render(gfx, new Color((byte)0,(byte)0,(byte)0,(byte)textAlpha));
        }
    }
}
