// The namespaces that the game names only in using directives: XNA's GamerServices, Storage and
// Media, and the outside libraries TextInput and SquidXNA. Nothing in them is used, so they are
// declared here empty.
namespace Microsoft.Xna.Framework.GamerServices { }
namespace Microsoft.Xna.Framework.Storage { }
namespace Microsoft.Xna.Framework.Media { }
namespace TextInput { }
namespace SquidXNA { }
