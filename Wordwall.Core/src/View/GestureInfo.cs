/*
 * Plain data for one gesture: its kind, target object, the objects hit in a multi-tap and an
 * optional centre point, all public and unset unless assigned.
 */
using System.Collections.Generic;
using MILATOR.Wordwall.Core.ObjectDatas;

namespace MILATOR.Wordwall.Core.View {
    public class GestureInfo {
            public ObjectData Object;
            public GestureEnum Type;
            public List<ObjectData> MultiTapObjects;
            public double? CenterX;
            public double? CenterY;

            public GestureInfo() {
            }

            public GestureInfo(GestureEnum type) {
                this.Type=type;
            }
        }
}
