/*
 * Lets the player pick a weapon for each slot of the current ship. The constructor places one icon
 * per visible slot around the ship picture, each covered by an invisible button that selects that
 * slot. It also adds arrow buttons that cycle through the slots and one button per available
 * weapon. Every selection change goes through refr, which updates both labels and calls draw_slots
 * to repaint the icons and move the highlight frame. Weapon choices are written straight into
 * Global.Slots.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using spacegame.GameEngine;

namespace spacegame.Scenes
{
    public class Scene_Menu_Weapons : Scene
    {
        /// <summary>
        /// curSlot indexes Global.Slots. Hidden is the number of trailing slots left out of the
        /// editor: 1 when there are six slots, 0 otherwise.
        /// </summary>
        private int curSlot, Hidden;

        _Button label1, label2;
        _Image ship_pic, frame;

        _Image[] slotImages;
        Texture2D[] wepType_Image;


        /// <summary>
        /// Repaints only the visible slots. The highlight frame takes the current slot's bounds
        /// with that image's x_off and y_off removed.
        /// </summary>
        void draw_slots()
        {
            for (int i = 0; i < Global.Slots.Count - Hidden; i++)
            {
                if (slotImages[i] != null)
                {
                    // WeapType indexes wepType_Image, so it needs to be in the range 0..4.
                    slotImages[i].Image = wepType_Image[Global.Slots[i].WeapType];


                    if (i == curSlot)
                    {
                        var r = slotImages[i].bounds;
                        r.Offset(-slotImages[i].x_off, -slotImages[i].y_off);

                        frame.bounds = r;
                    }

                }

            }
        }
        /// <summary>
        /// UserData holds the weapon's key from Global.Weapons, set when the weapon buttons were
        /// built.
        /// </summary>
        void b_Click(object sender, EventArgs e)
        {
            Global.Slots[curSlot].WeapType = (int)((_Button)sender).UserData;
            refr();
        }
        void refr()
        {
            label1.text = curSlot.ToString();
            label2.text = Global.Weapons[Global.Slots[curSlot].WeapType];
            draw_slots();
        }
        /// <summary>
        /// Steps backwards and wraps to the last visible slot: with 6 slots and Hidden 1, slot 0
        /// goes to 4.
        /// </summary>
        void prevSlot_Click(object o, EventArgs e)
        {
            curSlot--;
            if (curSlot < 0) curSlot = Global.Slots.Count - 1 - Hidden;
            refr();
        }
        /// <summary>
        /// Steps forward and wraps to 0 past the last visible slot.
        /// </summary>
        void nextSlot_Click(object o, EventArgs e)
        {
            curSlot++;
            if (!(curSlot < Global.Slots.Count - Hidden)) curSlot = 0;
            refr();
        }

        public Scene_Menu_Weapons(Game game):base(game)
        {
            _Button next = new _Button(new Rectangle(100, 620, 200, 60), "Back");

            next.Click += (o, e) => { setScene(new Scene_Menu(game)); };

            Elements.Add(next);



              label1 = new _Button(new Rectangle(262, 170, 800, 100), "0");
              label2 = new _Button(new Rectangle(262, 280, 800, 100), "Plasma");
              ship_pic = new _Image(new Vector2(520f, 400f), Global.Ships[Global.CurrentShip].bigImage);

              // Starts off screen until the first refr moves it onto the current slot.
              frame = new _Image(new Rectangle(-200,-200,100,100),Global.i_frame);
              frame.Alpha = 0.5f;

              // Sized for all slots, so a hidden slot's entry stays null.
              slotImages = new _Image[Global.Slots.Count];
              wepType_Image = new Texture2D[]{Global.i_e_icon,Global.i_b_icon,Global.i_g_icon,Global.i_m_icon,Global.i_bo_icon};

              if (Global.Slots.Count == 6)
              {
                  Hidden = 1;
              }

             

              // d counts the slots still to place and i is the slot index. i starts at curSlot,
              // which is still 0 here.
              int d = Global.Slots.Count - Hidden;
              int i = curSlot;

              ship_pic.move_y = Global.Slots[0].Y;
              ship_pic.move_x = Global.Slots[0].X;
              Elements.Add(ship_pic);
              // Places visible slots in order from 0 to d - 1, two per pass of the outer loop. The
              // else branch runs only once d reaches 0, so resetting i there doesn't change the
              // placement.
              while (d > 0)
              {

                  

                  for (int j = 0; j < 2; j++)
                  {
                      
                      if (d > 0)
                      {
                          // The slot's Y is negated for screen placement.
                          // Slot places are taken from the centre of the ship's picture.
                          slotImages[i] = new _Image(new Rectangle(570 + Global.Slots[i].X, 450 - Global.Slots[i].Y, 100, 100), Global.i_e_icon);
                          Elements.Add(slotImages[i]);

                          // A copy per iteration, so each button's lambda selects its own slot
                          // rather than the final value of i.
                          int cur = i;
                          next = new _Button(slotImages[i].bounds, "");
                          next.Frame = false;
                          next.Click += (o, e) => { curSlot = cur; refr(); };
                          Elements.Add(next);
                          i++;
                          d--;

                      }
                      else
                      {
                          i = 0;
                      }
                  }
              }

            Elements.Add(frame);
            Elements.Add(label1);
            Elements.Add(label2);

            next = new _Button(new Rectangle(100, 170, 70, 100), "<");
            next.Click += prevSlot_Click;
            Elements.Add(next);
            next = new _Button(new Rectangle(180, 170, 70, 100), ">");
            next.Click += nextSlot_Click;
            Elements.Add(next);

            // Beam, Missile and Bomb are offered once their achievements are reached.
            var unlocks = new System.Collections.Generic.Dictionary<int, string> { { 1, "BEAM" }, { 3, "MISSILE" }, { 4, "BOMB" } };
            // n counts only the buttons made, so locked weapons leave no gaps: the third button
            // shown sits at 280 + 60 × 2 = 400.
            int n = 0;
            foreach (var weapon in Global.Weapons)
            {
                if (unlocks.ContainsKey(weapon.Key) && !UnlockManager.isAchieved(unlocks[weapon.Key])) continue;
                next = new _Button(new Rectangle(100, 280 + 60 * n++, 150, 50), weapon.Value);
                next.UserData = weapon.Key;
                next.Click += b_Click;
                Elements.Add(next);
            }

            // Fills the labels and places the frame for slot 0.
            refr();
        }
    }
}
