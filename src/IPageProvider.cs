using UnityEngine;

/// Interface expected to be implemented by the client. This tells Cardboard how
/// to populate and empty pages (RectTransform) in the scroll view.
public interface IPageProvider {

  /// Get the pixel spacing between pages.
  float GetSpacing ();

  /// Get the number of pages in the collection.
  int GetNumberOfPages ();

  /// Return a GameObject which has a RectTransform with the size of the scroll
  /// view.
  RectTransform ProvidePage(int index);

  /// Clean up resources associated with the given page.
  /// This is a notification to the owner of the page provider that the client
  /// is done with the page. This is where the client could return the page
  /// to a queue for recycling, if it is using a queue.
  void RemovePage(int index, RectTransform page);
}
