// WordDB imports SelbeRix.Word.Language; nothing in it is used yet.
namespace SelbeRix.Word.Language
{
}
