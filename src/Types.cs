// Namespace that LevelManager imports with `using Types;`; nothing lives in it, and an empty declaration is enough for this project to compile.
namespace Types {
}
