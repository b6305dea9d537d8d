namespace spacegame.GameEngine
{
    // Implemented by Sprite, Weapon and monsterSpawner; nothing calls through them.
    public interface ISprite { }
    public interface IWeapon { }
    interface ISpawner { }
}
