/*
 * Tracks the player's health, lives, coins, score and a damage cooldown, and draws them as four
 * lines of text. GiveDamage starts the cooldown, Update counts it down, and IsVulnerable reports
 * when it has run out. Reset restores every counter, while LoseLife refills health and either
 * spends or rerolls lives.
 */
using System;
using Dortatra.Assets;
using Dortatra.Engine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Dortatra.Gameplay
{
	public class Osd
	{
	    private Collection assets;
	    int health;
	    int lives;
	    int score;
	    int coins;
        float invulnerableTimer;

	    public Osd(GfxData data, Collection assets)
	    {
	        this.assets = assets;
	        this.Reset();
	    }

	    public int LivesLeft { get { return this.lives; } }
	    public int Health { get { return this.health; } }

	    /// <summary>
	    /// Becomes true once Update has counted the timer back to zero.
	    /// </summary>
	    public bool IsVulnerable { get { return this.invulnerableTimer <= 0; } }

	    public void Reset()
	    {
	        this.health = 100;
	        this.ResetLives();
	        this.coins = 0;
	        this.score = 0;
            this.invulnerableTimer = 0;
	    }

	    public void GiveDamage(int damage)
	    {
	        // Health is clamped at zero, so 30 health taking 45 damage ends at 0, not -15.
	        this.health -= damage;
	        if (this.health < 0)
	            this.health = 0;
	        // Each hit restarts the timer at 50, even if it is still running.
	        this.invulnerableTimer = 50.0f;
            Audio.PlaySound("girl_hit");
	    }

        public void CoinCollected()
        {
            this.coins++;
            this.ChangeScore(100);
        }

	    public void ChangeScore(int score)
	    {
	        this.score += score;
	    }

	    public void LoseLife()
	    {
	        this.health = 100;
	        // With no lives left, a new random count is drawn instead of going negative.
	        if (this.lives > 0)
	            this.lives--;
	        else
	            ResetLives();

	    }

        public void Update(UpdateData update)
        {
            if (this.invulnerableTimer > 0)
            {
                this.invulnerableTimer -= update.Delta;
                // Clamping keeps a large delta from leaving the timer negative.
                if (this.invulnerableTimer < 0)
                    this.invulnerableTimer = 0;
            }
        }

	    public void Render(GfxData gfx)
	    {
            Vector2 pos = new Vector2(50, 50);
            // Each text line sits 20 pixels below the previous one, starting at (50, 50).
            Vector2 space = new Vector2(0, 20);

            SpriteFont debugFont = assets.Font("debug");
            gfx.CurrentSprites.Batch.DrawString(debugFont, "Health: "+health, pos, Color.Orange);
            pos += space;
            gfx.CurrentSprites.Batch.DrawString(debugFont, "Lives: " + lives, pos, Color.Orange);
            pos += space;
            gfx.CurrentSprites.Batch.DrawString(debugFont, "Coins: " + coins, pos, Color.Orange);
            pos += space;
            gfx.CurrentSprites.Batch.DrawString(debugFont, "Score: " + score, pos, Color.Orange);
            pos += space;
	    }

	    void ResetLives()
	    {
	        Random r = new Random();
	        // The upper bound is exclusive, so lives falls between 3 and 8.
	        this.lives = r.Next(3, 9);
	    }
	}
}
