/*
 * Shows one community activity's details and connects its buttons to server requests: downloading,
 * commenting, flagging or removing, searching by author and editing metadata. The constructor
 * stores the response and sets button states from its blocked flags. It then fills the labels
 * through the Update methods and attaches the click handlers. The handlers and the public Update
 * and Increment methods all read and write that one response object, so the counts, the hidden
 * flag and the metadata shown match what later requests send. Submitting a comment chains two
 * requests, and the list is reloaded only after the add succeeds.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using MILATOR.Wordwall.Localization;
using MILATOR.Wordwall.Application;
using MILATOR.Wordwall.Services;
using MILATOR.Wordwall.View.Edit.Popup;
using MILATOR.Wordwall.Toolbox;
using MILATOR.Wordwall.Toolbox.TextAndNumber;
using LocalizationResources = MILATOR.Wordwall.Localization.Resources;

namespace MILATOR.Wordwall.View.Edit.Community {
  /// <summary>
  /// Interaction logic for ActivityPage.xaml
  /// </summary>
  public partial class ActivityPage : UserControl {

    /// <summary>
    /// Shared by every handler; the metadata window edits it in place, and the edit request reads
    /// its fields back from it.
    /// </summary>
    private ActivityResponse activityResponse;
    /// <summary>
    /// These collections are created once and reused as list sources, so UpdateMetadata clears and
    /// refills them instead of replacing them.
    /// </summary>
    private ObservableCollection<IdNamePair> metadataSubjects = new ObservableCollection<IdNamePair>();
    private ObservableCollection<IdNamePair> metadataAgeBands = new ObservableCollection<IdNamePair>();

    private int searchId;
    private SourceEnum source;

    public ActivityPage(ActivityResponse activityResponse, int searchId, SourceEnum source) {
      InitializeComponent();

      // The page binds to the same response object the metadata window later edits; UpdateMetadata
      // binds it again to show the edits.
      DataContext = this.activityResponse = activityResponse;

      this.source = source;
      this.searchId = searchId;

      // The edit and submit states are read from the response only here, at construction.
      EditButton.IsEnabled = !activityResponse.IsEditBlocked;
      SubmitButton.IsEnabled = !activityResponse.IsCommentBlocked;

      UpdateFlag();
      UpdateHidden(activityResponse.IsHidden);
      UpdateMetadata();
      UpdateLikeCount(activityResponse.LikeCount);
      UpdateCommentCount(activityResponse.CommentCount);

      // Recomputed on every visibility change rather than once, so the back button matches the
      // tab's history each time the page is shown again.
      IsVisibleChanged += (sender, e) => {
        BackButton.Visibility = WordwallApp.TheMainWindow.CommunityTab.CanGoBack ? Visibility.Visible : Visibility.Collapsed;
      };

      BackButton.Click += (sender, e) => {
        WordwallApp.TheMainWindow.CommunityTab.GoBack();
      };

      // Unlike DownloadButton, this click downloads without checking the template licence.
      ImageButton.Click += (sender, e) => {
        ServiceManager.DownloadActivity(activityResponse, searchId, source, null);
      };

      DownloadButton.Click += (sender, e) => {
        if (WordwallApp.TheApplication.IsCapableOfTemplate(activityResponse.TemplateId)) {
          ServiceManager.DownloadActivity(activityResponse, searchId, source, null);
        } else {
          WordwallApp.ShowLicenceError();
        }
      };

      SubmitButton.Click += (sender, e) => {
        // Empty text sends nothing.
        if (SubmitText.Text.Length > 0) {
          int activityId = activityResponse.ActivityId;
          String commentText = SubmitText.Text;
          ServiceManager.RequestCommentAdd(activityId, commentText, (response) => {
            // Only a true result reloads the comments; the returned list replaces the shown one
            // and resets the count from its length.
            if(response) {
              int activityId1 = activityResponse.ActivityId;
              ServiceManager.RequestCommentList(activityId1, (response2) => {
                UpdateComments(response2.Comments);
              }, null);
            }
          }, SubmitButton);
        }
      };

      FlagActivityButton.Click += (sender, e) => {
        MessageWindow window = new MessageWindow();
        // Owners see remove wording and others see flag wording, but both confirmations send the
        // same delete request.
        window.Heading = IsUsersActivity ? LocalizationResources.MessageRemoveActivityTitle : LocalizationResources.MessageFlagHeading;
        window.Body = IsUsersActivity ? LocalizationResources.MessageRemoveActivityBody : LocalizationResources.MessageFlagBody;
        window.IsYesNo = true;
        window.ShowDialog();
        if (window.YesNoCancelResult == true) {
          ServiceManager.RequestActivityDelete(activityResponse.ActivityId, null);
        }
      };

      AuthorLink.Click += (sender, e) => {
        ServiceManager.RequestActivitySearch("", activityResponse.UserId, 0, 0, 0, 0, null);
      };

      EditButton.Click += (sender, e) => {
        MetadataWindow window = new MetadataWindow(activityResponse);
        // UpdateMetadata runs before the request, so the page shows the window's in-place edits
        // whatever the request's outcome.
        if (window.ShowDialog() == true) {
          UpdateMetadata();
          ServiceManager.RequestActivityEdit(this.activityResponse.ActivityId, this.activityResponse.Title, this.activityResponse.Description, this.activityResponse.SubjectIds, this.activityResponse.AgeBandIds, null);
        }
      };
    }

    public bool IsUsersActivity {
      get {
        // An id of 0 never counts as the owner, so an author id of 0 with an app user id of 0
        // still reads as someone else's activity.
        return activityResponse.UserId == WordwallApp.UserId && WordwallApp.UserId != 0;
      }
    }

    private void UpdateFlag() {
      FlagActivityButton.IsEnabled = !activityResponse.IsFlagBlocked;
      FlagActivityButton.Content = IsUsersActivity ? LocalizationResources.CommunityResourceRemove : LocalizationResources.CommunityResourceFlag;
    }

    public void UpdateHidden(bool isHidden) {
      activityResponse.IsHidden = isHidden;
      DownloadButton.IsEnabled = !isHidden;
      // Hidden keeps the message's layout space, unlike the Collapsed back button.
      HiddenMessage.Visibility = activityResponse.IsHidden ? Visibility.Visible : Visibility.Hidden;
    }

    private void UpdateMetadata() {
      // The response raises no change notification, so the page is unbound first and the bindings
      // then read the edited title and description.
      DataContext = null;
      DataContext = activityResponse;
      metadataSubjects.Clear();
      // Each response id is matched against the app's list, so the order follows the response: ids
      // [3, 1] add pair 3, then pair 1. An id missing from the app list is dropped, and an id
      // listed twice in the app list is added twice.
      foreach (int id in activityResponse.SubjectIds) {
        foreach (IdNamePair each in WordwallApp.MetadataSubjects) {
          if (each.Id == id) {
            metadataSubjects.Add(each);
          }
        }
      }
      metadataAgeBands.Clear();
      foreach (int id in activityResponse.AgeBandIds) {
        foreach (IdNamePair each in WordwallApp.MetadataAgeBands) {
          if (each.Id == id) {
            metadataAgeBands.Add(each);
          }
        }
      }
      SubjectsList.ItemsSource = metadataSubjects;
      AgeBandsList.ItemsSource = metadataAgeBands;
    }

    public void IncrementLikeCount() {
      // The pre-increment stores the new count on the response before it is shown; a count of 4
      // becomes 5, and 5 is displayed.
      UpdateLikeCount(++activityResponse.LikeCount);
    }

    public void UpdateLikeCount(int likeCount) {
      LikeCount.Text = LocalizationResources.CommunityResourceLikeCount.FormatEx(likeCount);
    }

    public void IncrementCommentCount() {
      UpdateCommentCount(++activityResponse.CommentCount);
    }

    public void UpdateCommentCount(int commentCount) {
      CommentCount.Text = LocalizationResources.CommunityResourceComments.FormatEx(commentCount);
    }

    public void UpdateComments(CommentItem[] items) {
      // Null items show a count of 0 and an empty list.
      UpdateCommentCount(items == null ? 0 : items.Length);
      CommentsList.ItemsSource = items;
    }

    public void ClearCommentBox() {
      SubmitText.Clear();
    }

  }

}
