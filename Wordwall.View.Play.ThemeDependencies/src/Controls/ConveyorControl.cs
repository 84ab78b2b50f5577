/*
 * Turns mouse and touch drags on a conveyor into calls on the game. A press sends a drag-down with
 * the position relative to the control, moves send drag-moves, and a release sends a drag-up, each
 * only while IsDraggable is true. The handlers and the game reference are set up in
 * OnApplyTemplate, so input before then is not forwarded, and at that point the control's Parent
 * must be an IObjectPanel. Direction and IsDraggable are copied from the ConveyorData at
 * construction; Direction, BeltOffset and TileOffset are dependency properties that templates can
 * bind to.
 */
using System.Windows;
using System.Windows.Input;

using MILATOR.Wordwall.Core.Games;
using MILATOR.Wordwall.Core.ObjectDatas.Conveyor;

using MILATOR.Wordwall.View.Play.Controls;

using System;
namespace MILATOR.Wordwall.View.Play.Controls
{
	public class ConveyorControl :
		ObjectControl
	{
        #region construction and initialisation
		public ConveyorControl( ConveyorData data ) : base( data )
		{
            Direction = data.Direction;
            IsDraggable = data.IsDraggable;
		}
		
        public override void OnApplyTemplate()
        {
            // Button events are hooked at the preview stage, so the conveyor's handler runs before
            // its children's, and marking the event handled keeps the press or release from
            // reaching them.
            PreviewMouseLeftButtonUp += ( s, e ) => OnConveyorMouseUp ( e );
            PreviewMouseLeftButtonDown += ( s, e ) => OnConveyorMouseDown( e );
            MouseMove += ( s, e ) => OnConveyorMouseMove( e );
            TouchUp += (s, e) => OnConveyorTouchUp(e);
            TouchDown += (s, e) => OnConveyorTouchDown(e);
            TouchMove += (s, e) => OnConveyorTouchMove(e);
            IsManipulationEnabled = true;

            // Parent is cast directly, so a parent that is not an IObjectPanel throws here when
            // the template is applied.
            game = ((MILATOR.Wordwall.Core.ObjectPanel.IObjectPanel)Parent).Game;

            base.OnApplyTemplate();
        }
        #endregion

        #region main functionality
        private void OnConveyorMouseDown( MouseEventArgs e )
        {
            if( IsDraggable == true )
            {
                Point p = e.MouseDevice.GetPosition( this );
                // Capturing the mouse keeps move and up events coming to this control even if the
                // pointer leaves it during the drag.
                this.CaptureMouse();
                game.OnObjectCommandConveyorDragDown( ObjectData as ConveyorData,p.X,p.Y);
                e.Handled = true;
            }
        }

        private void OnConveyorMouseMove( MouseEventArgs e )
        {
            // Moves without the left button held are ignored, so hovering sends nothing.
            if( IsDraggable == true
             && e.LeftButton == MouseButtonState.Pressed )
            {
                Point p = e.MouseDevice.GetPosition( this );
                game.OnObjectCommandConveyorDragMove( ObjectData as ConveyorData,p.X,p.Y);
                e.Handled = true;
            }
        }

        private void OnConveyorMouseUp( MouseEventArgs e )
        {
            if( IsDraggable == true )
            {
                this.ReleaseMouseCapture();
                game.OnObjectCommandConveyorDragUp( ObjectData as ConveyorData );
                e.Handled = true;
            }
        }


        private void OnConveyorTouchDown(TouchEventArgs e)
        {
            if (IsDraggable == true)
            {
                // Remembers which touch started the drag, so that moves from other touches are
                // ignored.
                touchDeviceId = e.TouchDevice.Id;
                
                Point p = e.TouchDevice.GetTouchPoint(this).Position;
                this.CaptureTouch(e.TouchDevice);
                game.OnObjectCommandConveyorDragDown(ObjectData as ConveyorData, p.X, p.Y);
                e.Handled = true;
            }
        }

        private void OnConveyorTouchMove(TouchEventArgs e)
        {
            if (IsDraggable == true && touchDeviceId == e.TouchDevice.Id)
            {
                    
                Point p = e.TouchDevice.GetTouchPoint(this).Position;
                game.OnObjectCommandConveyorDragMove(ObjectData as ConveyorData, p.X, p.Y);
                e.Handled = true;
            }
        }

        private void OnConveyorTouchUp(TouchEventArgs e)
        {
            if (IsDraggable == true)
            {
                // Resets the stored id to 0, the value the move handler compares against.
                touchDeviceId = 0;
                this.ReleaseTouchCapture(e.TouchDevice);
                game.OnObjectCommandConveyorDragUp(ObjectData as ConveyorData);
                e.Handled = true;
            }
        }
        #endregion

        #region properties
        private IWordwallGame game = null;
        /// <summary>
        /// Id of the touch device currently dragging, or 0 when none is.
        /// </summary>
        private Int32 touchDeviceId = 0;

        public AxisEnum Direction
        {
            get { return ( AxisEnum ) GetValue( DirectionProperty );  }
            set { SetValue( DirectionProperty, value ); }
        }
        public static readonly DependencyProperty DirectionProperty =
        DependencyProperty.Register( "Direction", typeof( AxisEnum ), typeof( ConveyorControl ) );
        
        public Boolean IsDraggable
        {
            get;set;
        }
        
        /// <summary>
        /// Plain field-backed value, not a dependency property, so bindings are not notified when
        /// it changes.
        /// </summary>
        private Double scale = 1;
        public Double Scale
        {
            get
            {
                return scale;
            }
            set
            {
                scale = value;
            }
        }
        
        public Double BeltOffset
        {
            get { return ( Double ) GetValue( BeltOffsetProperty );  }
            set { SetValue( BeltOffsetProperty, value ); }
        }
        public static readonly DependencyProperty BeltOffsetProperty =
            DependencyProperty.Register( "BeltOffset", typeof( Double ), typeof( ConveyorControl ) );
        
        public Double TileOffset
        {
            get { return ( Double ) GetValue( TileOffsetProperty );  }
            set { SetValue( TileOffsetProperty, value ); }
        }
        
        public static readonly DependencyProperty TileOffsetProperty =
			DependencyProperty.Register( "TileOffset", typeof( Double ), typeof( ConveyorControl ) );
		#endregion
	}
}
