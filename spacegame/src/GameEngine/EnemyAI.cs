/*
 * Scripted movement for enemies: an AI object holds its ship in e and, on each update call,
 * switches the ship's own AI steering off, turns it and pushes it. The centre-seeking variants
 * hand control back by clearing isWorking and re-enabling e.AI once the ship's 20x20 box touches a
 * 20x20 box at screen centre. The side variants instead swap an AI_GoCenterCircle onto the ship
 * when they reach an edge. e must be assigned before the first update.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace spacegame.GameEngine
{
    public class AI
    {
        public Enemy e;
        public bool isWorking = true;
        /// <summary>
        /// Counts update calls; subclasses call base.update last, so during a call tick holds the
        /// number of earlier calls.
        /// </summary>
        protected long tick = 0;
        public AI()
        {
        }
        public virtual void update()
        {
            tick++;
        }
    }
    public class AI_GoCenter : AI
    {
        public AI_GoCenter()
        :base()
        { }
        public override void update()
        {
            // This is set on every call, so Enemy.Update, which runs after this inside
            // Enemy_AI_spike.Update, skips its own steering.
            e.AI = false;
            e.SetRotation(Global.getAngle(e.Position(), new Vector2(Global.HRES / 2, Global.VRES / 2)));
            e.addFwdForce(3, 0);
            if (new Rectangle((int)e.Position().X - 10, (int)e.Position().Y - 10, 20, 20).Intersects(new Rectangle(Global.HRES/2 - 10, Global.VRES/2 - 10, 20, 20)))
            {
                isWorking = false;
                e.AI = true;
            }
            base.update();
        }
    }
    public class AI_GoRight : AI
    {
        public AI_GoRight()
            : base()
        { }
        public override void update()
        {
            e.AI = false;
            e.SetRotation(-(float)Math.PI / 2);
            e.addFwdForce(0, 8);
            // The edge box spans X from HRES to HRES+20 on the ship's own row, so this fires once
            // X lies between HRES-10 and HRES+30.
            if (new Rectangle((int)e.Position().X - 10, (int)e.Position().Y - 10, 20, 20).Intersects(new Rectangle(Global.HRES, (int)e.Position().Y - 10, 20, 20)))
            {
                // Replaces the whole AI on the ship through the Enemy_AI_spike cast; from then on
                // the ship calls the new object and not this one.
                AI_GoCenterCircle ai = new AI_GoCenterCircle();
                ai.e = e;
                ((Enemy_AI_spike)e).ai = ai;
            }
            base.update();
        }
    }
    public class AI_GoLeft : AI
    {
        public AI_GoLeft()
            : base()
        { }
        public override void update()
        {
            e.AI = false;
            e.SetRotation(((float)Math.PI/2));
            e.addFwdForce(0, 8);
            if (new Rectangle((int)e.Position().X - 10, (int)e.Position().Y - 10, 20, 20).Intersects(new Rectangle(0, (int)e.Position().Y - 10, 20, 20)))
            {
                AI_GoCenterCircle ai = new AI_GoCenterCircle();
                ai.e = e;
                ((Enemy_AI_spike)e).ai = ai;
            }
            base.update();
        }
    }
    public class AI_GoCircle : AI
    {
        public AI_GoCircle()
        :base()
        { }
        public override void update()
        {
            e.AI = false;
            e.SetRotation(Global.getAngle(e.Position(), new Vector2(Global.HRES / 2, Global.VRES / 2)));
            e.addFwdForce(5,-5);
            if (new Rectangle((int)e.Position().X - 10, (int)e.Position().Y - 10, 20, 20).Intersects(new Rectangle(Global.HRES / 2 - 10, Global.VRES / 2 - 10, 20, 20)))
            {
                isWorking = false;
                e.AI = true;
            }
            base.update();
        }
    }
    public class AI_GoCenterCircle : AI
    {
        float addf = 0;
        public AI_GoCenterCircle()
            : base()
        { }
        public override void update()
        {
            e.AI = false;
            e.SetRotation(Global.getAngle(e.Position(), new Vector2(Global.HRES / 2, Global.VRES / 2)));
            e.addFwdForce(4+addf, 3);
            if (new Rectangle((int)e.Position().X - 10, (int)e.Position().Y - 10, 20, 20).Intersects(new Rectangle(Global.HRES / 2 - 10, Global.VRES / 2 - 10, 20, 20)))
            {
                isWorking = false;
                e.AI = true;
            }
            // After 300 ticks the first-argument push grows by 0.01 per call, reaching about 5
            // after 100 more calls, and keeps rising until the centre box is reached.
            if (tick > 300)
                addf += 0.01f;
            base.update();
        }
    }
}
