<?xml version="1.0" encoding="utf-8"?>
<!-- Modify: what to uninstall. The unchecked options of an option tree (checkState neither Checked,
     AlwaysChecked, CheckedBothParentChild nor Indeterminate) with their installed components (imgNames
     UpToDate, NewVersion or UpdateRequired). A checked option is kept only as the path to an unchecked
     sub-option, without its own components. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="xml" indent="yes"/>

  <xsl:template match="@*|node()">
    <xsl:copy>
      <xsl:apply-templates select="@*|node()"/>
    </xsl:copy>
  </xsl:template>

  <xsl:template match="Option[not(descendant-or-self::Option[not(@checkState='Checked' or @checkState='AlwaysChecked' or @checkState='CheckedBothParentChild' or @checkState='Indeterminate')])]"/>

  <xsl:template match="Component[../@checkState='Checked' or ../@checkState='AlwaysChecked' or ../@checkState='CheckedBothParentChild' or ../@checkState='Indeterminate' or not(contains(@imgNames, 'UpToDate') or contains(@imgNames, 'NewVersion') or contains(@imgNames, 'UpdateRequired'))]"/>
</xsl:stylesheet>
