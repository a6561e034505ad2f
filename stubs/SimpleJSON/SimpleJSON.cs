// Stand-in for SimpleJSON: only the namespace, so that `using SimpleJSON;` in src's Grid3d* files compiles.
// One public type keeps the namespace bound across the assembly boundary.
namespace SimpleJSON { public class JSONNode { } }
