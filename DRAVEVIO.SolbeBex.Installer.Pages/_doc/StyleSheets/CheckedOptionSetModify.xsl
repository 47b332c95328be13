<?xml version="1.0" encoding="utf-8"?>
<!-- Modify: what to install. The checked options of an option tree (as CheckedOptionSet.xsl) with their
     components that are not installed yet (imgNames neither UpToDate, NewVersion nor UpdateRequired). -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="xml" indent="yes"/>

  <xsl:template match="@*|node()">
    <xsl:copy>
      <xsl:apply-templates select="@*|node()"/>
    </xsl:copy>
  </xsl:template>

  <xsl:template match="Option[not(descendant-or-self::Option[@checkState='Checked' or @checkState='AlwaysChecked' or @checkState='CheckedBothParentChild' or @checkState='Indeterminate'])]"/>

  <xsl:template match="Component[not(../@checkState='Checked' or ../@checkState='AlwaysChecked' or ../@checkState='CheckedBothParentChild' or ../@checkState='Indeterminate') or contains(@imgNames, 'UpToDate') or contains(@imgNames, 'NewVersion') or contains(@imgNames, 'UpdateRequired')]"/>
</xsl:stylesheet>
