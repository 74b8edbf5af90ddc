/*
 * Checks that a key holding several values can be found through any of them, and that the key
 * disappears only when its last value is removed.
 */
using System.Linq;
using Usuals;
using Xunit;

namespace VM_Tools.Tests
{
  public class MultiValueDictionaryTests
  {
    [Fact]
    public void AddRemoveAndTryGetKeyKeepAKeyWhileItHoldsValues ()
    {
      var dictionary = new MultiValueDictionary<int, string>();
      dictionary.Add(2, "highlight");
      dictionary.Add(2, "dose");
      dictionary.Add(1, "tooltip");

      Assert.True(dictionary.TryGetKey("dose", out int key));
      Assert.Equal(2, key);
      Assert.False(dictionary.TryGetKey("window level", out key));

      dictionary.Remove(2, "highlight");
      // Key 2 still holds "dose" after "highlight" is removed.
      Assert.Equal(new[] { "dose" }, dictionary.Single(pair => pair.Key == 2).Value);
      dictionary.Remove(2, "dose");
      // Removing the last value drops key 2, leaving only key 1.
      Assert.Equal(new[] { 1 }, dictionary.Select(pair => pair.Key));
      Assert.False(dictionary.TryGetKey("dose", out key));
    }
  }
}
