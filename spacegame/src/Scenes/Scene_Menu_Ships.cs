/*
 * Ship selection screen with a list of the two ships, a preview image and a Back button. Picking
 * an entry calls Game1.SelectShip, which updates Global.CurrentShip and Global.Slots, and the
 * preview is then refreshed from the newly selected ship.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using spacegame.GameEngine;

namespace spacegame.Scenes
{
    public class Scene_Menu_Ships: Scene
    {
        
        int curShip;
        _Image ship_pic;

        public Scene_Menu_Ships(Game game): base(game){
            _Button back;

            back = new _Button(new Rectangle(100, 620, 200, 60), "Back");
            back.Click += delegate(object o, EventArgs e)
            {
                this.setScene(new Scene_Menu(game));
            };

            curShip = Global.CurrentShip;
            ship_pic = new _Image(new Vector2(400,100), Global.Ships[curShip].bigImage);
            
            // Keys 0 and 1 are positions in Global.Ships, matching the order in which LoadContent
            // adds the small and big ship; curKey is unboxed back to int for SelectShip.
            Dictionary<object, String> ships = new Dictionary<object,String>();
            ships.Add(0,"Small Ship");
            ships.Add(1, "Big Ship");
            _List shipList = new _List(new Vector2(100,100), ships, curShip);
            shipList.setFrame(false);
            shipList.Change += delegate(object o, EventArgs e)
            {
                ((Game1)game).SelectShip((int)shipList.curKey);
                ship_pic.setImage(Global.Ships[Global.CurrentShip].bigImage);
                
            };

         Elements.Add(shipList);
         Elements.Add(back);
         Elements.Add(ship_pic);
        }
    }
}
