/*
 * Shows community news in a list. Refresh binds a fresh list to NewsItemList, asks ServiceManager
 * for the news and, on a non-null response, fills the list newest first. Clicking an item opens
 * its link through the application, with the news waiting icon passed along.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace MILATOR.Wordwall.View.Edit.Community
{
  using Application;
  using Services;
  using Localization;
  using MILATOR.Wordwall.Toolbox.Collections;
  using Controls.Waiting;
  
  public partial class CommunityNewsBox : UserControl
  {
    private ObservableList<NewsItem> news;
    
    public CommunityNewsBox()
    {
      InitializeComponent();

    }
    
    public void Refresh()
    {
      // No request is made while offline, and the list shown before stays bound.
      if (WordwallApp.Status == WordwallApp.StatusEnum.Offline)
        return;
      
      // Each refresh binds a new empty list, so items from an earlier refresh are not reused.
      news = new ObservableList<NewsItem>();
      NewsItemList.ItemsSource = news;
      
      ServiceManager.RequestCommunityNews((response) => {
        if (response != null)
        {
          news.Clear();
          news.AddRange(response.Items);
          // Descending order: items stamped 5 and 9 end up as 9 then 5.
          news.Sort((i1, i2) => i2.TimeStamp.CompareTo(i1.TimeStamp));
        }
      }, NewsWaitingIcon);
      
      // Forces a layout pass with unbounded space so the list takes its desired size now rather
      // than on the next layout cycle.
      NewsItemList.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
      NewsItemList.Arrange(new Rect(NewsItemList.DesiredSize));
    }
    
    private void OnNewsClick(object sender, EventArgs e)
    {
      // The clicked button's DataContext is the NewsItem it was generated for; the casts throw if
      // either the sender or the data has another type.
      NewsItem item = (NewsItem)((Button)sender).DataContext;
      
      WordwallApp.TheApplication.GoToContentLink(item.Link, 0, SourceEnum.NewsFeed, NewsWaitingIcon);
      
    }
    
  }
}
