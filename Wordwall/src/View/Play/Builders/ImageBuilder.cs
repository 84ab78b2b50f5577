/*
 * Turns feed image references on tiles into shared, downloaded image resources and pushes each
 * bitmap into the tile's control once it arrives. A locked URL-keyed cache gives every tile asking
 * for the same URL one ImageResource, so a single download completes for all of them, and each
 * tile adds its own DownloadCompleted handler. Item images in content data can be frozen
 * recursively, and a cached blank bitmap stands in for a sized top image until its download ends.
 */
using System;
using MILATOR.Wordwall.Core.ContentDatas;
using MILATOR.Wordwall.Core.Templates;
using System.Collections.Generic;
using MILATOR.Wordwall.Application;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.View.Play.Controls;
using MILATOR.Wordwall.Core.ObjectDatas.Tile;
using MILATOR.Wordwall.View.Toolbox.Image;

namespace MILATOR.Wordwall.View.Play.Builders
{
  public static class ImageBuilder
  {
    /// <summary>
    /// Nothing here removes entries, so each resource stays cached for the rest of the process.
    /// </summary>
    private static Dictionary<string, ImageResource> preloadedImages = new Dictionary<string, ImageResource>();
    private static BitmapSource cachedBlankBitmap;

    public static ImageResource CreateOrPreloadImage(string url)
    {
      // Lookup and insert happen under one lock, so two callers with the same URL cannot both
      // create a resource.
      lock( preloadedImages )
      {
        ImageResource ir;
        if( preloadedImages.TryGetValue( url, out ir ) ) 
        {
          return ir;
        }
        // A malformed URL makes the Uri constructor throw before anything is cached.
        ir = new ImageResource( new Uri( url ) );
        preloadedImages.Add( url, ir );
        ir.Fetch();
        return ir;
      }
    }

    public static void InstantiateFeedImage( TileData tile )
    {
      InstantiatePrimaryFeedImage( tile );
      InstantiateSecondaryFeedImage( tile );
      InstantiateTopFeedImage( tile );
    }

    public static void FreezeImages( ContentData contentData )
    {
      foreach( Item item in contentData.Items )
      {
        FreezeImages( item );
      }
    }

    /// <summary>
    /// Walks the item tree depth-first, freezing each item's image that is an ImageResource;
    /// foreach requires item.Items to be non-null at every level.
    /// </summary>
    private static void FreezeImages( Item item )
    {
      if( item.Image is ImageResource )
      {
        ((ImageResource)item.Image).Freeze();
      }
      foreach( Item subitem in item.Items )
      {
        FreezeImages( subitem );
      }
    }

    private static BitmapSource CreateBlankBitmap()
    {
      if( cachedBlankBitmap != null )
      {
        return cachedBlankBitmap;
      }
      int width = 4;
      int height = 4;
      // Indexed1 packs one bit per pixel, so a 4-pixel row needs 4 bits and fits in 1 byte; the
      // zeroed array sets every pixel to the palette's first entry.
      int stride = width / 4;
      byte[] pixels = new byte[height * stride];
      BitmapSource bs = BitmapSource.Create( width, height, 96, 96, PixelFormats.Indexed1, BitmapPalettes.BlackAndWhite, pixels, stride );
      cachedBlankBitmap = bs;
      return bs;
    }

    private static bool InstantiatePrimaryFeedImage( TileData tile )
    {
      if( tile.PrimaryImage is FeedImage )
      {
        FeedImage fi = (FeedImage)tile.PrimaryImage;
        ImageResource ir = CreateOrPreloadImage( fi.Url );
        tile.PrimaryImage = ir;

        // Each tile that registers for this URL is told when the shared download completes.
        ir.DownloadCompleted += ( s, e ) =>
        {
          OnPrimaryFeedImageDownloaded( tile );
        };
        ir.Fetch();
        // False means the slot held a feed image and was replaced; true means it was left alone.
        return false;
      }
      return true;
    }

    private static void OnPrimaryFeedImageDownloaded( TileData tile )
    {
      if( tile == null )
      {
        return;
      }
      TileControl tc = tile.Control as TileControl;
      if( tc != null )
      {
        // Reads the tile's current primary image rather than the captured resource, so a later
        // replacement on the tile is what gets shown.
        ImageResource ir = tile.PrimaryImage as ImageResource;
        if( ir != null && ir.FullSizeBitmapSource != null )
        {
          tc.PrimaryImageContent = (BitmapImage)ir.GetBitmapImage();
          tc.ResetFront();
        }
      }
    }

    private static bool InstantiateSecondaryFeedImage( TileData tile )
    {
      if( tile.SecondaryImage is FeedImage )
      {
        FeedImage si = tile.SecondaryImage as FeedImage;
        ImageResource ir = CreateOrPreloadImage( si.Url );
        tile.SecondaryImage = ir;

        ir.DownloadCompleted += ( s, e ) =>
        {
          TileControl tc = tile.Control as TileControl;
          if( tc != null )
          {
            Core.ObjectDatas.Tile.TileData td = tile;
            ImageResource tir = td.SecondaryImage as ImageResource;
            if( tir != null && tir.FullSizeBitmapSource != null )
            {
              tc.SecondaryImageContent = (BitmapImage)tir.GetBitmapImage();
              tc.ResetFront();
            }
          }
        };
        ir.Fetch();
        return false;
      }
      return true;
    }

    private static bool InstantiateTopFeedImage( TileData tile )
    {
      if( tile.TopImage is FeedImage )
      {
        FeedImage ti = tile.TopImage as FeedImage;

        ImageResource ir = CreateOrPreloadImage( ti.Url );
        tile.TopImage = ir;

        // A blank placeholder is shown only when the feed image declares a nonzero size and the
        // tile already has a TileControl.
        if( ti.Width != 0 && ti.Height != 0 && tile.Control is TileControl )
        {
          ( tile.Control as TileControl ).TopImageContent = CreateBlankBitmap().ToBitmapImage();
        }
        
        ir.DownloadCompleted += ( s, e ) =>
        {
          TileControl tc = tile.Control as TileControl;
          if( tc != null )
          {
            Core.ObjectDatas.Tile.TileData td = tile;
            ImageResource tir = td.TopImage as ImageResource;
            if( tir != null && tir.FullSizeBitmapSource != null )
            {
              tc.TopImageContent = (BitmapImage)tir.GetBitmapImage();
              tc.ResetFront();
            }
          }
        };
        ir.Fetch();
        return false;
      }
      return true;
    }
  }
}
