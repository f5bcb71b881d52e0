// Stand-in for the HOTween tweening library: SkillManager only has `using Holoville.HOTween.Core;`,
// so the namespace must exist (a namespace needs a type to exist).
namespace Holoville.HOTween.Core
{
	internal class NamespaceHolder { }
}
