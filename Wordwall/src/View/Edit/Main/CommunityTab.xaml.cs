/*
 * Hosts the community area: the user, news and search boxes beside a page container with a history
 * stack. The static Refresh reaches the most recently constructed tab through activeTab and
 * reloads the home document and each box. Each page is pushed through the CurrentPage setter, and
 * the Update methods reuse the current page if it has the right type or push a new one first.
 * Service responses arrive through callbacks, which ignore null responses and act on whichever
 * page is current at that moment.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MILATOR.Wordwall.View.Edit.Main
{
  using View.Play;
  using Application;
  using Application.Documents;
  using Services;
  using Webgames;
  using Community;
  
  public partial class CommunityTab : UserControl
  {
    /// <summary>
    /// The last tab constructed; Refresh does nothing until one exists.
    /// </summary>
    private static CommunityTab activeTab;
    
    public static void Refresh()
    {
      if (activeTab != null)
      {
        activeTab.GoHome();
        activeTab.UserBox.Refresh();
        activeTab.NewsBox.Refresh();
        activeTab.SearchBox.Visibility = (WordwallApp.Status == WordwallApp.StatusEnum.FullyRegistered) ? Visibility.Visible : Visibility.Collapsed;
        
        // A share page that is already open is updated in place rather than replaced.
        if (activeTab.CurrentPage is SharePage)
          ((SharePage)activeTab.CurrentPage).Update();
       }
    }
    
    private List<UserControl> pageHistory;
        
    public CommunityTab()
    {
      // Created before Refresh runs, because Refresh reads CurrentPage, and the GoHome callback
      // pushes pages onto this list.
      pageHistory = new List<UserControl>();
      
      InitializeComponent();
      
      // Set before Refresh so that the static call acts on this instance.
      activeTab = this;
      Refresh();
      
      // A wait cursor shows when the tab becomes visible and is cleared by the Loaded handler
      // below.
      IsVisibleChanged += (s, e) => {
        if (IsVisible)
          Mouse.OverrideCursor = Cursors.Wait;
      };
      
      Loaded += (s, e) =>
      {
        Mouse.OverrideCursor = null;
      };
      
      UserBox.HomeButton.Click += (s, e) => { GoHome(); };
    }
    
    public void GoHome()
    {
      if (WordwallApp.Status == WordwallApp.StatusEnum.Offline)
        return;
      
      ServiceManager.RequestCommunityDocument(string.Empty, (response) => {
        if (response != null)
          UpdateDocument(response);
      }, DocumentWaitingIcon);
    }
    
    public void GoBack()
    {
      // The top entry is the current page, so at least one earlier page must remain.
      if (pageHistory.Count < 2) return;
      
      pageHistory.RemoveAt(pageHistory.Count - 1);
      if (PageContainer.Content != null)
        ((UserControl)PageContainer.Content).Visibility = Visibility.Collapsed;
      ((UserControl)PageContainer.Content).Visibility = Visibility.Visible;
      // History [Document, Search, Activity] drops Activity and shows Search.
      PageContainer.Content = pageHistory[pageHistory.Count - 1];
    }
    
    public bool CanGoBack
    {
      get { return (pageHistory.Count > 1); }
    }
    
    public bool IsBlank
    {
      get { return (pageHistory.Count == 0); }
    }
    
    private UserControl CurrentPage
    {
      get { return (pageHistory.Count == 0) ? null : pageHistory[pageHistory.Count - 1]; }
      set
      {
        // The setter always pushes, so every Display call grows the history, even when the page
        // has the same type.
        pageHistory.Add(value);
        PageContainer.Content = value;
        
        ((UserControl)PageContainer.Content).Focus();
      }
    }
    
    public void DisplayDocument()
    {
      CurrentPage = new DocumentPage();
    }
    
    public void DisplaySearch()
    {
      CurrentPage = new SearchPage();
    }
    
    public void DisplayActivity(ActivityResponse activityResponse, int searchId, SourceEnum source)
    {
      ActivityPage page = new ActivityPage(activityResponse, searchId, source);
      CurrentPage = page;
      
      // Comments are requested after the page is pushed, and UpdateActivityComments hands them to
      // whichever ActivityPage is current when they arrive.
      ServiceManager.RequestCommentList(activityResponse.ActivityId, (response) => {
        if (response != null)
          UpdateActivityComments(response.Comments);
      }, page.CommentsWaitingIcon);
    }
        
    public void UpdateDocument(string content)
    {
      // A DocumentPage already on top is reused, so a repeated GoHome adds no history entry.
      if (!(CurrentPage is DocumentPage))
        DisplayDocument();
      
      ((DocumentPage)CurrentPage).UpdateDocument(content);
    }
    
    public void UpdateSearch(SearchItem[] items, string document, int searchId)
    {
      if (!(CurrentPage is SearchPage))
        DisplaySearch();
      
      ((SearchPage)CurrentPage).UpdateSearch(items, document, searchId);
    }
    
    public void DisplaySharing()
    {
      // If sharing is not allowed or the document can't be shared, nothing is pushed.
      if (WordwallApp.IsSharingAllowed && DocumentManager.TheDocument != null && DocumentManager.TheDocument.IsShareable)
      {
        SharePage page = new SharePage();
        CurrentPage = page;
        
        // Re-checks the share button and the other user controls.
        UserBox.Refresh();
      }
    }

    private void UpdateActivityComments(CommentItem[] items)
    {
      if (CurrentPage is ActivityPage)
        ((ActivityPage)CurrentPage).UpdateComments(items);
    }
    
    /// <summary>
    /// This and the two methods below do nothing unless an ActivityPage is current.
    /// </summary>
    public void IncrementLikeCount()
    {
      if (CurrentPage is ActivityPage)
        ((ActivityPage)CurrentPage).IncrementLikeCount();
    }
    
    public void UpdateHidden(bool isHidden)
    {
      if (CurrentPage is ActivityPage)
        ((ActivityPage)CurrentPage).UpdateHidden(isHidden);
    }
    
    public void ClearCommentBox()
    {
      if (CurrentPage is ActivityPage)
        ((ActivityPage)CurrentPage).ClearCommentBox();
    }
  }
}
