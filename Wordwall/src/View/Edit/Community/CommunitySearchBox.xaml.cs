/*
 * Builds the age band, subject and language filter lists and runs a community activity search from
 * the query box. Everything is set up only when the application is not offline; otherwise the
 * lists stay unbound and neither Return nor the Go button is wired, so no search can start. The
 * age band and subject lists start with an "all" entry of Id 0, and each filter is shown only if
 * the application reports the matching feature capability.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MILATOR.Wordwall.View.Edit.Community
{
  using Application;
  using Services;
  using Localization;
  using Controls.Waiting;
  
  public partial class CommunitySearchBox : UserControl
  {
    private ObservableCollection<IdNamePair> ageBandList;
    private ObservableCollection<IdNamePair> subjectsList;
    private ObservableCollection<IdNamePair> localesList;
    
    public CommunitySearchBox()
    {
      InitializeComponent();
      
      if (WordwallApp.Status != WordwallApp.StatusEnum.Offline)
      {
        ageBandList = new ObservableCollection<IdNamePair>();
        // This Id 0 entry heads the list and is selected below, so DoSearch always finds an age
        // band to read.
        ageBandList.Add(new IdNamePair() { Name = Localization.Resources.CommunitySearchAllAges, Id = 0 });
        foreach (IdNamePair p in WordwallApp.MetadataAgeBands)
          ageBandList.Add(p);
        
        subjectsList = new ObservableCollection<IdNamePair>();
        subjectsList.Add(new IdNamePair() { Name = Localization.Resources.CommunitySearchAllSubjects, Id = 0 });
        foreach (IdNamePair p in WordwallApp.MetadataSubjects)
          subjectsList.Add(p);
        
        localesList = new ObservableCollection<IdNamePair>();
        // Languages get no "all" entry, so a search names one language whenever one is selected.
        foreach (IdNamePair p in WordwallApp.AvailableLanguages)
          localesList.Add(p);
        
        AgeBandsList.ItemsSource = ageBandList;
        SubjectsList.ItemsSource = subjectsList;
        LocalesList.ItemsSource = localesList;
        
        // Both lists start on their "all" entries.
        AgeBandsList.SelectedIndex = 0;
        SubjectsList.SelectedIndex = 0;
        // Preselects the language matching the application's locale; if none matches, nothing is
        // selected and DoSearch sends 0 for the locale.
        foreach (IdNamePair p in WordwallApp.AvailableLanguages)
          if (p.Id == WordwallApp.LocaleId)
          {
            LocalesList.SelectedItem = p;
            break;
          }
        
        // Hidden lists still hold their default selections, and DoSearch still sends those values.
        AgeBandsList.Visibility = WordwallApp.TheApplication.IsCapableOfFeature(FeatureCapabilityEnum.CommunityByAgeBand) ? Visibility.Visible : Visibility.Collapsed;
        SubjectsList.Visibility = WordwallApp.TheApplication.IsCapableOfFeature(FeatureCapabilityEnum.CommunityBySubject) ? Visibility.Visible : Visibility.Collapsed;
        LocalesList.Visibility = WordwallApp.TheApplication.IsCapableOfFeature(FeatureCapabilityEnum.CommunityByLocale) ? Visibility.Visible : Visibility.Collapsed;
        
        QueryBox.KeyDown += (sender, e) =>
          {
            // Return with an empty query is ignored, though the Go button searches even with empty
            // text.
            if (e.Key == Key.Return && QueryBox.Text.Length > 0)
            {
              DoSearch();
              // Marks Return as handled so the key goes no further once the search starts.
              e.Handled = true;
            }
          };
        
        GoButton.Click += (sender, e) => {
          DoSearch();
        };
      }
      
    }
    
    private void DoSearch()
    {
      IdNamePair selectedAgeBand = (IdNamePair)AgeBandsList.SelectedItem;
      IdNamePair selectedSubjectGroup = (IdNamePair)SubjectsList.SelectedItem;
      // The locale can be null when no language matched, unlike the other two, which are
      // preselected.
      IdNamePair selectedLocale = (IdNamePair)LocalesList.SelectedItem;
      
      // The two zeros take the places where CommunityUserBox passes a user id and a licence id.
      ServiceManager.RequestActivitySearch(QueryBox.Text, 0, 0, selectedSubjectGroup.Id, selectedAgeBand.Id, selectedLocale != null ? selectedLocale.Id : 0, GoButton);
    }
  }
}
